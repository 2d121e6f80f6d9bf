// Stand-in for TalraLio.Rest.Client.Common (the maker's REST client base library, not served by any registry):
// the media types in which the REST services answer with messages.
using System;

namespace TalraLio.Rest.Client.Common.ApiMessages
{
    public static class ProblemMediaTypes
    {
        public const string ProblemJson = "application/problem+json";
        public const string Json = "application/json";

        /// <summary>Whether a response of this media type carries a JSON message (problem details or plain JSON).</summary>
        public static bool IsJson(string mediaType) =>
            string.Equals(mediaType, ProblemJson, StringComparison.OrdinalIgnoreCase)
            || string.Equals(mediaType, Json, StringComparison.OrdinalIgnoreCase);
    }
}
