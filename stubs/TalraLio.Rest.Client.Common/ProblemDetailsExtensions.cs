// Stand-in for TalraLio.Rest.Client.Common (the maker's REST client base library, not served by any registry):
// reads the RFC 7807 problem details that a REST service sends with a failure.
using System;
using Newtonsoft.Json;
using Refit;
using TalraLio.Rest.Client.Common.ApiMessages;

namespace TalraLio.Rest.Client.Common
{
    public static class ProblemDetailsExtensions
    {
        /// <summary>
        /// The problem details of a failed request: the parsed body of a validation failure, else the JSON body
        /// when the service answered with problem details (or plain JSON), else null (also when no answer came).
        /// </summary>
        public static ProblemDetails ToProblemDetails(this ApiExceptionBase error)
        {
            if (!(error is ApiException exception))
            {
                return null;
            }
            if (exception is ValidationApiException validation && validation.Content != null)
            {
                return validation.Content;
            }

            var mediaType = exception.ContentHeaders?.ContentType?.MediaType;
            if (string.IsNullOrWhiteSpace(exception.Content) || !ProblemMediaTypes.IsJson(mediaType))
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<ProblemDetails>(exception.Content);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
