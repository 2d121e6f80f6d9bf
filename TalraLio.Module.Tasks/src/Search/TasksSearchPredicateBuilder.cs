/*
 * Turns query-string parameters into TaskSearchParams for task searches. Build starts from the
 * base builder's result, applies the optional includeArchivedTasks flag and then always sets
 * Options to all metadata. GetSearchPredicate chains one filter for each recognised query key, and
 * GetOrderExpression maps a sort key to the TaskSearch property used for ordering. The key strings
 * both methods accept are held in QueryParamKeys and OrderKeys.
 */
using TalraLio.Services.Common.Model.Search;
using TalraLio.Services.Common.Model.Search.Configuration;
using System;
using System.Collections.Specialized;

namespace TalraLio.Module.Tasks.Search
{
    public class TasksSearchPredicateBuilder : SearchPredicateBuilder<TaskSearch, TaskSearchParams>
    {
        /// <summary>
        /// The named argument sets the default page size to 30; the leading 1 is passed to the base
        /// builder unchanged.
        /// </summary>
        public TasksSearchPredicateBuilder() : base(1, defaultPageSize: 30)
        {
        }

        /// <summary>
        /// Sort keys accepted by GetOrderExpression. Some are dotted paths such as
        /// priority.displayName, yet the expressions they map to order by the underlying id
        /// properties PriorityId, StateId and WorkflowId.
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
        /// Query-string names read by Build and GetSearchPredicate. A trailing ! marks a negated
        /// filter: state! and id! produce inequality conditions instead of equality ones.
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

        public override TaskSearchParams Build(NameValueCollection queryParameters)
        {
            // The base build runs first, and the task-specific settings below are written onto its
            // result afterwards.
            var searchParams = base.Build(queryParameters);

            // IncludeArchivedTasks is assigned only when the value parses as a bool; a missing or
            // unparsable value leaves whatever the base build produced.
            if (queryParameters.TryParse(QueryParamKeys.IncludeArchivedTasks, out bool includeArchivedTasks))
            {
                searchParams.IncludeArchivedTasks = includeArchivedTasks;
            }

            // default value for TaskList grid control
            searchParams.Options = TaskSearchFlags.AllMetaData;

            return searchParams;
        }

        protected override ISearchPredicate<TaskSearch> GetSearchPredicate(NameValueCollection queryParameters)
        {
            // Starts as null and is reassigned each time a recognised key is present, so a query
            // with none of these keys makes the method return null.
            ISearchPredicate<TaskSearch> searchPredicate = null;

            if (queryParameters.TryGetValue(QueryParamKeys.State, out Guid stateGuid))
                searchPredicate = searchPredicate.Where(x => x.StateId == stateGuid);
            // state! can carry several GUIDs, and each one adds its own StateId inequality to the
            // chain. The foreach variable is fresh on each iteration, so every lambda captures its
            // own GUID rather than the last one.
            if (queryParameters.TryGetArrayValue(QueryParamKeys.NotState, out Guid[] notStateGuids))
            {
                foreach (var notStateGuid in notStateGuids)
                    searchPredicate = searchPredicate.Where(x => x.StateId != notStateGuid);
            }
            // Text keys use the two-step form Where(selector).Contains(value) rather than an
            // equality lambda.
            if (queryParameters.TryGetValue(QueryParamKeys.TaskIdentifier, out string taskIdentifier))
                searchPredicate = searchPredicate.Where(x => x.TaskIdentifier).Contains(taskIdentifier);
            if (queryParameters.TryGetValue(QueryParamKeys.Title, out string title))
                searchPredicate = searchPredicate.Where(x => x.Title).Contains(title);
            // Each date bound is passed through ToUniversalTime before the comparison. A value of
            // Kind Local or Unspecified is shifted by the machine's offset; with +02:00, for
            // example, a parsed 10:00 becomes 08:00 UTC. A value already of Kind Utc is left
            // unchanged. The min and max bounds are inclusive, using >= and <=.
            if (queryParameters.TryParse(QueryParamKeys.MinRequiredByDate, out DateTime minRequiredByDateTime))
            {
                var minRequiredByDate = minRequiredByDateTime.ToUniversalTime();
                searchPredicate = searchPredicate.Where(x => x.RequiredBy >= minRequiredByDate);
            }
            if (queryParameters.TryParse(QueryParamKeys.MaxRequiredByDate, out DateTime maxRequiredByDateTime))
            {
                var maxRequiredByDate = maxRequiredByDateTime.ToUniversalTime();
                searchPredicate = searchPredicate.Where(x => x.RequiredBy <= maxRequiredByDate);
            }
            if (queryParameters.TryParse(QueryParamKeys.MinClientSentDate, out DateTime minClientSentDateTime))
            {
                var minClientSentDate = minClientSentDateTime.ToUniversalTime();
                searchPredicate = searchPredicate.Where(x => x.ClientSentDate >= minClientSentDate);
            }
            if (queryParameters.TryParse(QueryParamKeys.MaxClientSentDate, out DateTime maxClientSentDateTime))
            {
                var maxClientSentDate = maxClientSentDateTime.ToUniversalTime();
                searchPredicate = searchPredicate.Where(x => x.ClientSentDate <= maxClientSentDate);
            }
            if (queryParameters.TryParse(QueryParamKeys.MinCompletedDate, out DateTime minCompletedDateTime))
            {
                var minCompletedDate = minCompletedDateTime.ToUniversalTime();
                searchPredicate = searchPredicate.Where(x => x.Completed >= minCompletedDate);
            }
            if (queryParameters.TryParse(QueryParamKeys.MaxCompletedDate, out DateTime maxCompletedDateTime))
            {
                var maxCompletedDate = maxCompletedDateTime.ToUniversalTime();
                searchPredicate = searchPredicate.Where(x => x.Completed <= maxCompletedDate);
            }
            if (queryParameters.TryGetValue(QueryParamKeys.ClientName, out string clientName))
                searchPredicate = searchPredicate.Where(x => x.ClientName).Contains(clientName);
            if (queryParameters.TryGetValue(QueryParamKeys.MatterName, out string matterName))
                searchPredicate = searchPredicate.Where(x => x.MatterName).Contains(matterName);
            // The requestedBy key matches the Author GUID, while the requested-by sort key uses
            // AuthorName.
            if (queryParameters.TryGetValue(QueryParamKeys.RequestedByUser, out Guid requestedByUserId))
                searchPredicate = searchPredicate.Where(x => x.Author == requestedByUserId);
            if (queryParameters.TryGetValue(QueryParamKeys.SubmittedByUser, out Guid submittedByUserId))
                searchPredicate = searchPredicate.Where(x => x.SubmittedBy == submittedByUserId);
            if (queryParameters.TryGetValue(QueryParamKeys.CompletedByUser, out Guid completedByUserId))
                searchPredicate = searchPredicate.Where(x => x.CompletedByUserId == completedByUserId);
            if (queryParameters.TryGetValue(QueryParamKeys.GroupTaskId, out Guid groupTaskId))
                searchPredicate = searchPredicate.Where(x => x.GroupTaskId == groupTaskId);
            if (queryParameters.TryGetValue(QueryParamKeys.NotId, out Guid notId))
                searchPredicate = searchPredicate.Where(x => x.Id != notId);
            // The external reference correlation id is compared with plain equality, unlike the
            // other string keys, which go through Contains.
            if (queryParameters.TryGetValue(QueryParamKeys.ExternalRefCorrelationId, out string correlationId))
                searchPredicate = searchPredicate.Where(x => x.ExternalRefCorrelationId == correlationId);
            // externalRefType must parse as an int and is compared exactly; a value that does not
            // parse adds no condition.
            if (queryParameters.TryGetValue(QueryParamKeys.ExternalRefType, out int externalRefType))
                searchPredicate = searchPredicate.Where(x => x.ExternalRefType == externalRefType);

            // The result may be null when no filter key matched, as noted above.
            return searchPredicate;
        }

        protected override System.Linq.Expressions.Expression<Func<TaskSearch, object>> GetOrderExpression(string key)
        {
            // A switch on a string compares ordinally and is case-sensitive, so any key not
            // listed, including a differently cased one such as "Title", falls to the default case
            // and yields null.
            switch (key)
            {
                case OrderKeys.Title:
                    return x => x.Title;
                case OrderKeys.ClientSentDate:
                    return x => x.ClientSentDate;
                case OrderKeys.CompletedDate:
                    return x => x.Completed;
                case OrderKeys.TaskIdentifier:
                    return x => x.TaskIdentifier;
                case OrderKeys.ClientName:
                    return x => x.ClientName;
                case OrderKeys.MatterName:
                    return x => x.MatterName;
                case OrderKeys.TaskType:
                    return x => x.TaskType;
                // The Priority, State and Workflow keys sort by the stored id, so the order
                // follows the id values, not the display text the key names suggest.
                case OrderKeys.Priority:
                    return x => x.PriorityId;
                case OrderKeys.State:
                    return x => x.StateId;
                case OrderKeys.RequestedBy:
                    return x => x.AuthorName;
                case OrderKeys.SubmittedBy:
                    return x => x.SubmittedByName;
                case OrderKeys.CompletedBy:
                    return x => x.CompletedByName;
                case OrderKeys.HasAttachments:
                    return x => x.HasAttachments;
                case OrderKeys.RequiredBy:
                    return x => x.RequiredBy;
                case OrderKeys.LockedByName:
                    return x => x.LockedByName;
                case OrderKeys.Workflow:
                    return x => x.WorkflowId;
                // Length and HasAttachments are returned boxed as object, the same as every other
                // case, to fit the Func<TaskSearch, object> signature.
                case OrderKeys.Length:
                    return x => x.Length;
                default:
                    return null;
            }
        }
    }
}
