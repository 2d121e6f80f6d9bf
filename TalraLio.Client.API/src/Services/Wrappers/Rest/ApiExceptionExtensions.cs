/*
 * Converts a failed Refit call into the application's ApiException by reading the HTTP status and,
 * where present, the server's problem details. Some statuses, and some marker words in the details
 * text, map to specific ErrorCode values. The optional resource type changes only the default lock
 * message and the NotFound/Conflict code. A 503 reply and a 423 reply return early, and any other
 * status falls through to a code plus a readable message.
 */
namespace TalraLio.Client.API.Services.Wrappers.Rest
{
    using System;
    using System.Net;
    using TalraLio.Core;
    using TalraLio.Rest.Client.Common;
    using TaskForm = TalraLio.Rest.Client.Tasks.Models.Form.Form;

    internal static class ApiExceptionExtensions
    {
        /// <summary>
        /// HTTP 423 (Locked), which has no named HttpStatusCode member here, so it is compared by
        /// number.
        /// </summary>
        private const int LockStatusCode = 423;

        internal static ApiException ToApiException(this Refit.ApiException ex)
        {
            return ToApiException(ex, null);
        }

        /// <summary>
        /// The resource type matters only for 423 and for 404/409, e.g.
        /// ToApiException&lt;TaskForm&gt;() on a 404 yields NamedFormInformaticaAdapterNotFound.
        /// </summary>
        internal static ApiException ToApiException<TResource>(this Refit.ApiException ex)
        {
            return ToApiException(ex, typeof(TResource));
        }

        private static ApiException ToApiException(Refit.ApiException ex, Type resourceType)
        {
            // Runs before the problem details are read, so a 503 carries only HttpRequestFailed
            // and no message.
            if (ex.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                return new ApiException(ErrorCode.HttpRequestFailed);
            }

            ErrorCode errorCode = ErrorCode.Unknown;
            // The code allows for this being null, so every later read of it uses null checks.
            var errorDetailsObj = ex.ToProblemDetails();
            string detailedMessage;

            if (ex.StatusCode == (HttpStatusCode)LockStatusCode)
            {
                // With no resource type the default text is "Task is locked to another user."; a
                // non-empty server Title replaces it.
                string lockTargetTypeName =
                    (resourceType == null ? "Task" : resourceType.Name);
                string message = string.IsNullOrEmpty(errorDetailsObj?.Title)
                    ? $"{lockTargetTypeName} is locked to another user."
                    : errorDetailsObj.Title;
                // Gets ErrorCode.TaskLocked for whatever resource type is given.
                return new LockException2(ErrorCode.TaskLocked, message);
            }

            // A status with no case here, or a case whose checks don't match, leaves errorCode as
            // Unknown.
            switch (ex.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.Forbidden:
                    errorCode = ErrorCode.Authorization;
                    break;

                case HttpStatusCode.BadRequest:
                    // Workflows is tested first, so a detail text that contains both markers
                    // yields WorkflowDataNotAvailable.
                    if (IsWorkflowsUnavailable(errorDetailsObj))
                    {
                        errorCode = ErrorCode.WorkflowDataNotAvailable;
                    }
                    else if (IsPrioritiesUnavailable(errorDetailsObj))
                    {
                        errorCode = ErrorCode.PriorityDataNotAvailable;
                    }

                    break;

                case HttpStatusCode.InternalServerError:
                    errorCode = ErrorCode.General;
                    break;

                case HttpStatusCode.NotFound:
                case HttpStatusCode.Conflict:
                    errorCode = GetNotFoundErrorCode(resourceType);
                    break;

                case HttpStatusCode.BadGateway:
                case HttpStatusCode.GatewayTimeout:
                    errorCode = ErrorCode.InformaticaEntityNotFound;
                    break;

                case HttpStatusCode.MethodNotAllowed:
                    string methodTitle = errorDetailsObj?.Title ?? string.Empty;
                    // Substring match on the Title, ignoring case, with "WorkflowMissing" tested
                    // before "WorkflowStepMissing"; a missing Title becomes an empty string and
                    // gives Unknown.
                    errorCode = methodTitle.IndexOf(
                        "WorkflowMissing",
                        StringComparison.OrdinalIgnoreCase) >= 0
                        ? ErrorCode.WorkflowNotFound
                        : methodTitle.IndexOf(
                            "WorkflowStepMissing",
                            StringComparison.OrdinalIgnoreCase) >= 0
                            ? ErrorCode.WorkflowStepNotFound
                            : ErrorCode.Unknown;

                    break;
            }

            detailedMessage = $"Error processing request, Status: {ex.StatusCode}, Reason: {ex.ReasonPhrase}";

            // When problem details exist, the status and reason text are replaced by "Title -
            // Detail (Status)", and the reason phrase is dropped.
            if (errorDetailsObj != null)
            {
                detailedMessage = $@"{errorDetailsObj.Title} - {
                        errorDetailsObj.Detail
                    } ({ex.StatusCode})";
            }

            return new ApiException(errorCode, detailedMessage);
        }

        private static bool IsWorkflowsUnavailable(Refit.ProblemDetails problemDetail)
        {
            var detail = problemDetail?.Detail ?? string.Empty;
            if (detail.IndexOf("WorkflowsUnavailable", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
            return false;
        }

        private static bool IsPrioritiesUnavailable(Refit.ProblemDetails problemDetail)
        {
            var detail = problemDetail?.Detail ?? string.Empty;
            if (detail.IndexOf("PrioritiesUnavailable", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only TaskForm has its own code; a null type (the non-generic overload) or any other type
        /// gives Unknown.
        /// </summary>
        private static ErrorCode GetNotFoundErrorCode(Type resourceType)
        {
            if (resourceType == typeof(TaskForm))
            {
                return ErrorCode.NamedFormInformaticaAdapterNotFound;
            }
            return ErrorCode.Unknown;
        }
    }
}
