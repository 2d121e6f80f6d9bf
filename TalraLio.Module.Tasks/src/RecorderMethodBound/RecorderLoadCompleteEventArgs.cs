/*
 * Immutable event arguments holding the task id, the new-draft flag and the read-only flag that
 * RecorderMessageHandler.RecorderLoadComplete hands to its subscribers.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Module.Tasks.RecorderMethodBound
{
	[ExcludeFromCodeCoverage]
	public class RecorderLoadCompleteEventArgs: ScriptedMethodEventArgs
	{
		public RecorderLoadCompleteEventArgs(Guid taskId, bool isNewDraft, bool isReadonly)
		{
			TaskId = taskId;
			IsNewDraft = isNewDraft;
			IsReadonly = isReadonly;
		}

		public Guid TaskId { get; }
		public bool IsNewDraft { get; }
		public bool IsReadonly { get; }
	}
}
