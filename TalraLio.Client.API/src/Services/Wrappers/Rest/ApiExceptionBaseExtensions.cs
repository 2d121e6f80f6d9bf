namespace TalraLio.Client.API.Services.Wrappers.Rest
{
    using TalraLio.Core;

    /// <summary>
    /// Refit hands a failed response's error over as its base type (ApiExceptionBase): an HTTP
    /// error (Refit.ApiException) maps as <see cref="ApiExceptionExtensions"/> maps it; a request
    /// that never got an answer (Refit.ApiRequestException) is a communication error.
    /// </summary>
    internal static class ApiExceptionBaseExtensions
    {
        internal static ApiException ToApiException(this Refit.ApiExceptionBase ex)
        {
            return ex is Refit.ApiException apiException
                ? apiException.ToApiException()
                : new ApiException(ErrorCode.CommunicationError, ex.Message, ex);
        }

        internal static ApiException ToApiException<TResource>(this Refit.ApiExceptionBase ex)
        {
            return ex is Refit.ApiException apiException
                ? apiException.ToApiException<TResource>()
                : new ApiException(ErrorCode.CommunicationError, ex.Message, ex);
        }
    }
}
