// Stand-in for TalraLio.Api.Files.Client (the maker's files API client library, not served by any registry):
// the errors the files client raises for a failed HTTP call.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Refit;

namespace TalraLio.Api.Files.Client.Exceptions
{
    /// <summary>A 4xx answer of the files API; its body is read as problem details when it is one.</summary>
    public class FilesApiHttpException : ApiException
    {
        protected FilesApiHttpException(HttpRequestMessage message, HttpMethod httpMethod, string content, HttpStatusCode statusCode,
            string reasonPhrase, System.Net.Http.Headers.HttpResponseHeaders headers, RefitSettings refitSettings, ProblemDetails problemDetails)
            : base(message, httpMethod, content, statusCode, reasonPhrase, headers, refitSettings)
        {
            ProblemDetails = problemDetails;
        }

        public ProblemDetails ProblemDetails { get; }

        internal static async Task<ApiException> FromResponseAsync(HttpResponseMessage response)
        {
            var content = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            var settings = new RefitSettings();
            if ((int)response.StatusCode >= 500)
            {
                return new ServerFilesApiHttpException(response.RequestMessage, response.RequestMessage?.Method ?? HttpMethod.Get, content,
                    response.StatusCode, response.ReasonPhrase, response.Headers, settings);
            }

            ProblemDetails problemDetails = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(content))
                {
                    problemDetails = Newtonsoft.Json.JsonConvert.DeserializeObject<ProblemDetails>(content);
                }
            }
            catch (Newtonsoft.Json.JsonException)
            {
            }

            return new FilesApiHttpException(response.RequestMessage, response.RequestMessage?.Method ?? HttpMethod.Get, content,
                response.StatusCode, response.ReasonPhrase, response.Headers, settings, problemDetails);
        }
    }

    /// <summary>A 5xx answer of the files API.</summary>
    public class ServerFilesApiHttpException : ApiException
    {
        internal ServerFilesApiHttpException(HttpRequestMessage message, HttpMethod httpMethod, string content, HttpStatusCode statusCode,
            string reasonPhrase, System.Net.Http.Headers.HttpResponseHeaders headers, RefitSettings refitSettings)
            : base(message, httpMethod, content, statusCode, reasonPhrase, headers, refitSettings)
        {
        }
    }
}
