/*
 * Read-only view of a task's fields, implemented by Task with public setters, so code holding an
 * ITask cannot change the values through it.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Core.Data
{
	public interface ITask : IDataObject
	{
		string Title { get; }
		Guid AuthorGuid { get; }
		string Author { get; }
		Guid State { get; }
		Guid WorkflowGuid { get; }
		string Workflow { get; }
		Guid WorkflowStepGuid { get; }
		string Action { get; }
		/// <summary>
		/// Nullable members here, like LockedBy and RequiredBy, can be absent; the non-nullable
		/// Guid and DateTime members fall back to their defaults instead.
		/// </summary>
		Guid? WorkflowStepStatusIcon { get; }
		Guid PriorityGuid { get; }
		string Priority { get; }
		bool IsLocked { get; }
		Guid? LockedBy { get; }
		string LockedByName { get; }
		bool IsPasswordProtected { get; }
		bool IsConfidentialSend { get; }
		Guid? CustomDestinationOwner { get; }
		bool HasAttachments { get; }
		DateTime CreationDate { get; }
		DateTime? RequiredBy { get; }
		DateTime? CompletionDate { get; }
		int Length { get; }
		int DictationSource { get; }
		int SourceTimezone { get; }
		IDictionary<string, string> CustomAttributes { get; }
		Guid? Company { get; }
		string WorkType { get; }
		Guid Location { get; }
	}
}
