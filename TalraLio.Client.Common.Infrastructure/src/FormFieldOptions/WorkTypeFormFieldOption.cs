using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using System;

namespace TalraLio.Client.Common.Infrastructure.FormFieldOptions
{
	/// <summary>
	/// Represents a <see cref="FormFieldOption"/> containing a WorkType object.
	/// </summary>
	public class WorkTypeFormFieldOption : FormFieldOptionId
	{
		/// <summary>
		/// Gets or sets the Id of the assigned Workflow.
		/// </summary>
		public Guid WorkflowId { get; set; }

		/// <summary>
		/// Gets or sets the Id of the priority.
		/// </summary>
		public Guid PriorityId { get; set; }

		/// <summary>
		/// Gets or sets the source form identifier.
		/// </summary>
		public Guid? FormId { get; set; }

		/// <summary>
		/// Gets or sets the instance of the source form identifier.
		/// </summary>
		public Guid? FormInstanceId { get; set; }

		/// <summary>
		/// Gets or sets the default effort estimate time that will be shown in the
		/// Deadline Management panel when working in Enhanced mode.
		/// </summary>
		public TimeSpan DefaultEffortEstimate { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the option has been configured
		/// for deadline management.
		/// </summary>
		public bool DeadlineManagement { get; set; }
	}
}
