namespace TalraLio.Client.API.Services.Wrappers.Rest
{
    using Refit;

    /// <summary>The entity tag the task service returns with a task (its ETag header), or null when there is none.</summary>
    internal static class ApiResponseETagExtensions
    {
        internal static string GetETag(this IApiResponse response)
        {
            return response?.Headers?.ETag?.Tag;
        }
    }
}
