/*
 * Refit response helpers: AssertFailure checks a response with logging, and GetPagedResults
 * gathers paged API results into one list with a total count.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.API.Logging;
using TalraLio.Rest.Client.Common.Exceptions;
using TalraLio.Rest.Client.Common.Factories;
using TalraLio.Rest.Client.Tasks.Queries;
using Refit;
using AuthenticationException = TalraLio.Rest.Client.Common.Exceptions.AuthenticationException;
using AuthorizationException = TalraLio.Rest.Client.Common.Exceptions.AuthorizationException;

namespace TalraLio.Client.API.Services.Helpers
{
    public interface IRequestHelper
    {
        void AssertFailure<T>(IApiResponse<T> response, ILogger logger);

        /// <summary>
        /// P must derive from PagedQueryParameters and have a parameterless constructor;
        /// initialParameters defaults to null.
        /// </summary>
        Task<(System.Collections.Generic.List<T> Results, int TotalCount)> GetPagedResults<T, P>(
            Func<P, Task<IApiResponse<System.Collections.Generic.ICollection<T>>>> apiCall,
            ILogger logger, P initialParameters = default) where P : PagedQueryParameters, new();
    }
}
