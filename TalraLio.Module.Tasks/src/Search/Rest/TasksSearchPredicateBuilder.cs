/*
 * Converts search query parameters into a REST task query, which is a filter expression plus an
 * include-archived flag, and converts sort requests into a REST order expression.
 * GetSearchPredicate starts with a mandatory state or not-state clause. It then appends one " and
 * " clause for each further parameter present, escaping quoted strings with Escape and converting
 * dates to UTC. GetOrderExpression maps each client sort key through _keyDictionary to REST field
 * names. Both are overrides of the base SearchPredicateBuilder, which is constructed with first
 * page 1 and a default page size of 30.
 */
using TalraLio.Client.API.Services.Wrappers.Rest.Mapping;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;
using TalraLio.Rest.Client.Tasks.Queries;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;

namespace TalraLio.Module.Tasks.Search.Rest
{
	internal class TasksSearchPredicateBuilder : SearchPredicateBuilder<FilteredTaskQueryParameters>
	{
		/// <summary>
		/// Maps OrderKeys values, as clients send them, to REST sort fields. Some values list two
		/// fields, and GetOrderExpression appends the direction only after the last one: RequiredBy
		/// with desc gives "requiredBy? desc, requiredBy desc".
		/// </summary>
		private readonly Dictionary<string, string> _keyDictionary = new Dictionary<string, string>()
		{
			{ OrderKeys.Title,              "title" },
			{ OrderKeys.ClientSentDate,     "sent? desc, sent" },
			{ OrderKeys.CompletedDate,      "completed? desc, completed" },
			{ OrderKeys.TaskIdentifier,     "refId" },
			{ OrderKeys.ClientName,         "profiling.clientName" },
			{ OrderKeys.MatterName,         "profiling.matterName" },
			{ OrderKeys.TaskType,           "type" },
			{ OrderKeys.Priority,           "priority.order" },
			// these need mapping to new keys
			{ OrderKeys.State,              "state" },
			{ OrderKeys.RequestedBy,        "author.name" },
			{ OrderKeys.SubmittedBy,        "submittedBy.name" },
			{ OrderKeys.CompletedBy,        "completed? desc, lock.lockedBy.name" },
			{ OrderKeys.HasAttachments,     "hasAttachments" },
			{ OrderKeys.RequiredBy,         "requiredBy? desc, requiredBy" },
			{ OrderKeys.LockedByName,       "lock.lockedBy.name" },
			{ OrderKeys.Workflow,           "workflow.id" },
			{ OrderKeys.Length,             "voiceFile.length" }
		};

		public TasksSearchPredicateBuilder()
			: base(firstPage: 1, defaultPageSize: 30)
		{
		}

		protected override FilteredTaskQueryParameters GetSearchPredicate(NameValueCollection queryParameters)
		{
			StringBuilder builder = new StringBuilder();

			// A missing or unparsable value counts as false. bool.TryParse ignores letter case, so
			// "True" also enables archived tasks.
			var includeArchived = bool.TryParse(queryParameters[QueryParamKeys.IncludeArchivedTasks], out bool result) && result;

			// The state clause comes first and has no leading " and ". This is why one of the two
			// state forms is mandatory: every later clause begins with " and ".
			if (queryParameters.TryGetValue(QueryParamKeys.State, out Guid state))
			{
				TaskState restState = state.MapToRest();
				var escaped = Escape(restState.ToString().ToLower());
				// Example: a state whose lower-cased REST name is "complete", with includeArchived
				// true, yields "(state eq 'complete' or state eq 'archived')". If the state is
				// already "archived", the or-branch is dropped so the same state is not repeated.
				if (includeArchived && !string.Equals(escaped, "archived", StringComparison.Ordinal))
				{
					builder.Append($"(state eq '{escaped}' or state eq 'archived')");
				}
				else
				{
					builder.Append($"state eq '{escaped}'");
				}
			}
			else if (queryParameters.TryGetArrayValue(QueryParamKeys.NotState, out Guid[] notStates))
			{
				// Append a state filter for each of the not-state values, joined by "and".
				foreach (var notState in notStates)
				{
					// Example: two not-states whose lower-cased names are x and y produce "state
					// ne 'x' and state ne 'y'". includeArchived does not change this branch's
					// filter.
					TaskState restState = notState.MapToRest();
					if (builder.Length > 0) builder.Append(" and ");
					builder.Append($"state ne '{Escape(restState.ToString().ToLower())}'");
				}
			}
			else
			{
				// Thrown when neither key yields a value, so callers must always send state or
				// state!.
				throw new ArgumentException("A single state filter is required, inclusive or exclusive.");
			}

			if (queryParameters.TryGetValue(QueryParamKeys.TaskIdentifier, out string taskIdentifier))
			{
				// The user's text is escaped before being placed between single quotes, so an
				// apostrophe in it cannot end the literal early.
				builder.Append($" and refId ct '{Escape(taskIdentifier)}'");
			}

			if (queryParameters.TryGetValue(QueryParamKeys.Title, out string title))
			{
				builder.Append($" and title ct '{Escape(title)}'");
			}

			// These dates need to be converted to UTC for REST (which uses UTC resolution)
			if (queryParameters.TryParse(QueryParamKeys.MinRequiredByDate, out DateTime minRequiredByDate))
			{
				// ToUniversalTime treats a DateTime of Unspecified kind as local time. The "s"
				// format writes yyyy-MM-ddTHH:mm:ss with no offset or fraction, so sub-second
				// parts are dropped. The "gt or eq" pair makes this lower bound inclusive.
				var dt = minRequiredByDate.ToUniversalTime();
				builder.Append($" and (requiredBy gt {dt:s} or requiredBy eq {dt:s})");
			}

			if (queryParameters.TryParse(QueryParamKeys.MaxRequiredByDate, out DateTime maxRequiredByDate))
			{
				var dt = maxRequiredByDate.ToUniversalTime();
				// The "lt or eq" pair makes the upper bound inclusive, matching the lower bound
				// above.
				builder.Append($" and (requiredBy lt {dt:s} or requiredBy eq {dt:s})");
			}

			if (queryParameters.TryParse(QueryParamKeys.MinClientSentDate, out DateTime minClientSentDate))
			{
				// The sent and completed bounds below follow the same UTC conversion and inclusive
				// comparisons as the required-by bounds.
				var dt = minClientSentDate.ToUniversalTime();
				builder.Append($" and (sent gt {dt:s} or sent eq {dt:s})");
			}

			if (queryParameters.TryParse(QueryParamKeys.MaxClientSentDate, out DateTime maxClientSentDate))
			{
				var dt = maxClientSentDate.ToUniversalTime();
				builder.Append($" and (sent lt {dt:s} or sent eq {dt:s})");
			}

			if (queryParameters.TryParse(QueryParamKeys.MinCompletedDate, out DateTime minCompletedDate))
			{
				var dt = minCompletedDate.ToUniversalTime();
				builder.Append($" and (completed gt {dt:s} or completed eq {dt:s})");
			}

			if (queryParameters.TryParse(QueryParamKeys.MaxCompletedDate, out DateTime maxCompletedDate))
			{
				var dt = maxCompletedDate.ToUniversalTime();
				builder.Append($" and (completed lt {dt:s} or completed eq {dt:s})");
			}

			// Maps client name to the corresponding rest property
			if (queryParameters.TryGetValue(QueryParamKeys.ClientName, out string clientName))
			{
				builder.Append($" and profiling.clientName ct '{Escape(clientName)}'");
			}

			// Maps matter name to the corresponding rest property
			if (queryParameters.TryGetValue(QueryParamKeys.MatterName, out string matterName))
			{
				builder.Append($" and profiling.matterName ct '{Escape(matterName)}'");
			}

			if (queryParameters.TryGetValue(QueryParamKeys.RequestedByUser, out Guid requestedByUserGuid))
			{
				// GUIDs are inserted unquoted, in the default hyphenated Guid format.
				builder.Append($" and author.Id eq {requestedByUserGuid}");
			}

			if (queryParameters.TryGetValue(QueryParamKeys.SubmittedByUser, out Guid submittedByUserGuid))
			{
				builder.Append($" and submittedBy.Id eq {submittedByUserGuid}");
			}

			if (queryParameters.TryGetValue(QueryParamKeys.CompletedByUser, out Guid completedByUserGuid))
			{
				// Completed-by is matched on the lock holder and only on completed tasks, widened
				// to archived tasks when includeArchived is set.
				string stateClause = includeArchived
					? "(state eq 'complete' or state eq 'archived')"
					: "state eq 'complete'";
				builder.Append($" and ({stateClause} and lock.lockedBy.id eq {completedByUserGuid})");
			}

			if (queryParameters.TryGetValue(QueryParamKeys.GroupTaskId, out Guid groupTaskId))
			{
				builder.Append($" and groupId eq {groupTaskId}");
			}

			// This is used to exclude the current task when looking for related tasks
			if (queryParameters.TryGetValue(QueryParamKeys.NotId, out Guid notId))
			{
				builder.Append($" and id ne {notId}");
			}

			if (queryParameters.TryGetValue(QueryParamKeys.ExternalRefCorrelationId, out string externalRefCorrrelationId))
			{
				// The verbatim prefix has no effect because the literal contains no backslashes;
				// the value itself is still escaped.
				builder.Append($@" and externalReferences.correlationId eq '{Escape(externalRefCorrrelationId)}'");
			}

			// No need to escape an int
			if (queryParameters.TryGetValue(QueryParamKeys.ExternalRefType, out int externalRefType))
			{
				// Unlike the GUID filters, the int is wrapped in quotes, so it is sent as a string
				// literal.
				builder.Append($@" and externalReferences.type eq '{externalRefType}'");
			}

			// IncludeArchived travels separately from the filter text, including when a not-state
			// filter did not use it.
			return new FilteredTaskQueryParameters()
			{
				Filter = builder.ToString(),
				IncludeArchived = includeArchived
			};
		}

		/// <summary>
		/// Doubles single quotes so the value can be used inside a quoted filter literal.
		/// </summary>
		private static string Escape(string value)
		{
			// Example: it's becomes it''s.
			return value.Replace("'", "''");
		}

		protected override string GetOrderExpression(string[] orders)
		{
			// When no order is requested, the result is null rather than an empty string.
			if (orders == null || orders.Length == 0)
			{
				return null;
			}

			var orderExpressions = new string[orders.Length];
			var expressionFormat = "{0} {1}";
			// handle multiple order parameters
			for (var i = 0; i < orders.Length; i++)
			{
				// Each entry must have the form "key,direction". A key missing from _keyDictionary
				// throws KeyNotFoundException, and an entry without a comma throws
				// IndexOutOfRangeException at orderArray[1].
				var orderArray = orders[i].Split(',');
				var orderKey = orderArray[0];
				var restKey = _keyDictionary[orderKey];
				var desc = orderArray[1];
				// The direction text is copied as given. Example: ["title,desc", "sent,asc"]
				// yields "title desc, sent? desc, sent asc".
				orderExpressions[i] = string.Format(expressionFormat, restKey, desc);
			}

			// return final concatenated expression
			return string.Join(", ", orderExpressions);
		}

		/// <summary>
		/// Sort keys as clients send them; each must appear in _keyDictionary, or
		/// GetOrderExpression throws.
		/// </summary>
		public static class OrderKeys
		{
			public const string Title = "title";
			public const string ClientSentDate = "sent";
			public const string CompletedDate = "completed";
			public const string TaskIdentifier = "taskIdentifier";
			public const string TaskType = "taskType";
			public const string ClientName = "clientName";
			public const string MatterName = "matterName";
			public const string Priority = "priority.displayName";
			public const string State = "status.displayName";
			public const string RequestedBy = "authorName";
			public const string SubmittedBy = "submittedByName";
			public const string CompletedBy = "completedByName";
			public const string HasAttachments = "hasAttachment";
			public const string RequiredBy = "requiredBy";
			public const string LockedByName = "lockedByName";
			public const string Workflow = "workflow.name";
			public const string Length = "length";
		}

		/// <summary>
		/// Names of the accepted query parameters; a trailing "!" marks a negated filter, as in
		/// "state!" and "id!".
		/// </summary>
		public static class QueryParamKeys
		{
			public const string State = "state";
			public const string NotState = "state!";
			public const string Title = "title";
			public const string IncludeArchivedTasks = "includeArchivedTasks";
			public const string MinRequiredByDate = "minRequiredByDate";
			public const string MaxRequiredByDate = "maxRequiredByDate";
			public const string MinClientSentDate = "minClientSentDate";
			public const string MaxClientSentDate = "maxClientSentDate";
			public const string MinCompletedDate = "minCompletedDate";
			public const string MaxCompletedDate = "maxCompletedDate";
			public const string TaskIdentifier = "taskIdentifier";
			public const string ClientName = "clientName";
			public const string MatterName = "matterName";
			public const string RequestedByUser = "requestedBy";
			public const string SubmittedByUser = "submittedBy";
			public const string CompletedByUser = "completedBy";
			public const string GroupTaskId = "groupTaskId";
			public const string NotId = "id!";
			public const string ExternalRefCorrelationId = "externalRefCorrelationId";
			public const string ExternalRefType = "externalRefType";
		}
	}
}
