/*
 * Extension methods that read and write a Task's CustomAttributes dictionary and classify tasks by
 * source, work type, status and merge flag. The requested deadline is stored as UTC text and
 * returned in local time. The form-instance checks parse a GUID attribute, and IsTriage builds on
 * HasFormInstance and IsDraft.
 */
using System;
using TalraLio.NetCommon;
using TalraLio.Core;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.API.Model.Extensions
{
	public static class TaskExtensions
	{
		public static DateTime? GetRequestedDeadline(this Task task)
		{
			// A missing key or unparsable text gives null; the parsed value has an unspecified
			// kind, which ToLocalTime treats as UTC, matching how SetRequestedDeadline writes it.
			if (task.CustomAttributes.ContainsKey("requested_deadline") && DateTime.TryParse(task.CustomAttributes["requested_deadline"], out DateTime dtRequestedDeadline))
			{
				return dtRequestedDeadline.ToLocalTime();
			}
			else
			{
				return null;
			}
		}

		public static void SetRequestedDeadline(this Task task, DateTime? date)
		{
			// An existing key is overwritten, with null stored as an empty string; a missing key
			// is added only when a date is given.
			if (task.CustomAttributes.ContainsKey("requested_deadline"))
			{
				task.CustomAttributes["requested_deadline"] = date.HasValue ? date.Value.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
			}
			else
			{
				if (date.HasValue)
				{
					task.CustomAttributes.Add("requested_deadline", date.Value.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"));
				}
			}
		}

		public static bool HasFormInstance(this Task t)
		{
			if (t.CustomAttributes.TryGetValue("BHFormInstanceId", out string id))
			{
				if (Guid.TryParse(id, out Guid instanceId))
				{
					// A parsed empty GUID counts as no form instance.
					return instanceId != Guid.Empty;
				}
			}

			return false;
		}

		public static bool HasDesignerForm(this Task t)
		{
			if (t.CustomAttributes.TryGetValue("BHFormInstanceId", out string id))
			{
				if (Guid.TryParse(id, out Guid instanceId))
				{
					// Any parsed id other than the profiling form instance counts, including an
					// empty GUID.
					return instanceId != TalraLio.NetCommon.Forms.Profiling.InstanceId;
				}
			}

			return false;
		}

		private static bool IsDraft(this Task task) => task?.Status?.Id == PelriRo.DictationState.Draft;

		public static bool IsMergeWaiting(this Task task, bool isSplit = false)
		{
			// Only template-sourced tasks can be waiting. When split, a null MergeActioned means
			// not waiting; otherwise null counts as not actioned, so the task is waiting.
			if (task.Source == (int)DictationSource.Template)
			{
				if (isSplit)
				{
					if (task.MergeActioned != null)
					{
						return !task.MergeActioned.Value;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return !task.MergeActioned.GetValueOrDefault();
				}
			}
			else
			{
				return false;
			}
		}

		public static bool IsTriage(this Task task)
		{
			if (task.Source == (int)DictationSource.Template)
			{
				if (task.WorkType == null || task.WorkType == Guid.Empty)
				{
					return true;
				}
			}
			else
			{
				// For tasks not from a template, having a work type or a form instance removes
				// them from triage, unless the task is a draft whose WorkTypeId is empty.
				if ((task.WorkType != null && task.WorkType != Guid.Empty) || task.HasFormInstance())
				{
					if (task.IsDraft())
					{
						return task.WorkTypeId == Guid.Empty;
					}
					return false;
				}
				return true;
			}
			return false;
		}
	}
}
