using System;

namespace TalraLio.NetCommon
{
	/// <summary>
	/// Aliases of PelriRo.DictationState so that callers can refer to task states under a shorter
	/// name; both must keep identical values.
	/// </summary>
	public static class TaskState
	{
		public static readonly Guid Draft = PelriRo.DictationState.Draft;
		public static readonly Guid Deleted = PelriRo.DictationState.Deleted;
		public static readonly Guid Send = PelriRo.DictationState.Send;
		public static readonly Guid Pending = PelriRo.DictationState.Pending;
		public static readonly Guid InProgress = PelriRo.DictationState.InProgress;
		public static readonly Guid Complete = PelriRo.DictationState.Complete;
		public static readonly Guid Archived = PelriRo.DictationState.Archived;
		
		public static readonly Guid AwaitingSplit = PelriRo.DictationState.AwaitingSplit;
		public static readonly Guid Split = PelriRo.DictationState.Split;
		public static readonly Guid FailedSplit = PelriRo.DictationState.FailedSplit;
		public static readonly Guid Merged = PelriRo.DictationState.Merged;
	}
}
