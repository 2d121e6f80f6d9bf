/*
 * Extension methods that turn a failed Refit response into a thrown exception after logging it.
 * VerifySuccess lets the caller supply the error code and message, while AssertFailure builds the
 * exception from the response's own error.
 */
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Logging;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Org;
using Refit;
using System;
using TalraLio.Client.API.Services.Wrappers.Rest;
using TalraLio.Rest.Client.Common.ApiMessages;

namespace TalraLio.Client.API.Extensions
{
    internal static class ApiResponseExtensions
    {
        /// <summary>
        /// The provider is called only when the status code is unsuccessful, so building the code
        /// and message costs nothing on success.
        /// </summary>
        public static void VerifySuccess(this IApiResponse response, ILogger logger, Func<(ErrorCode code, string message)> errorDetailsProvider)
        {
            if (!response.IsSuccessStatusCode)
            {
                if (response.Error != null)
                    logger.Error(response.Error, $"Response body: {(response.Error as Refit.ApiException)?.Content}");

                var (code, message) = errorDetailsProvider();

                throw new ApiException(code, message);
            }
        }

        /// <summary>
        /// On failure, logs the status, the reason phrase and the problem details converted from
        /// response.Error, then throws the exception converted from that same error.
        /// </summary>
        public static void AssertFailure(this IApiResponse response, string errorMessage, ILogger logger)
        {
            if (!response.IsSuccessful)
            {

                logger.Error(response.Error, "{ErrorMessage}, Status: {HttpStatusCode}, Reason: {Reason}, ProblemDetails: {@ProblemDetail}", errorMessage, response.StatusCode, response.ReasonPhrase, response.Error.ToProblemDetails());

                throw response.Error.ToApiException();
            }
        }
    }
}
