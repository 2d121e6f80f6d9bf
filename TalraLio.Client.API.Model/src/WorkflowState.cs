/*
 * State within a workflow step; IsStepChange is true for every state id except the PelriRo
 * InProgress and Pending dictation states.
 */
using System;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Model
{
	public class WorkflowState
	{
		public Guid StateId { get; set; }

		public Guid StepId { get; set; }

		public Guid WorkflowId { get; set; }

		public int SortOrder { get; set; }

		public string DisplayName { get; set; }

		public string Description { get; set; }

		public bool IsStepChange
		{
			get
			{
				return this.StateId != PelriRo.DictationState.InProgress && this.StateId != PelriRo.DictationState.Pending;
			}
		}
	}
}
