/*
 * Pages through a REST collection endpoint and gathers the results, then returns them with the
 * server's total count. AssertFailure is called on every page, so the first failed response logs
 * and throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Logging;
using TalraLio.Client.API.Logging;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Client.API.Services.Wrappers.Rest;
using Refit;

namespace TalraLio.Client.API.Services.Helpers;

public class RequestHelper : IRequestHelper
{
    public const int MaxPageLimit = 100;

    /// <summary>
    /// Returns the collected items and the X-Total-Count value, the server's total item count.
    /// </summary>
    public async Task<(List<T> Results, int TotalCount)> GetPagedResults<T, P>(
        Func<P, Task<IApiResponse<ICollection<T>>>> apiCall,
        ILogger logger, P initialParameters = null) where P : PagedQueryParameters, new()
    {
        int totalCountHeaderValue = 0;
        List<T> results = [];

        var queryParameters = (initialParameters != null
                ? initialParameters.Clone() as P
                : new P()
            );
        
        // `??=` also writes 0 back into Skip when it was unset. This is the first-page offset.
        int requestedSkip = queryParameters.Skip ??= 0;
        int requestedLimit = queryParameters.Limit ?? MaxPageLimit;

        queryParameters.Skip = requestedSkip;
        // Each request asks for at most 100 items. With no Limit set, requestedLimit is 100, so
        // the loop stops after the first full page.
        queryParameters.Limit = Math.Min(requestedLimit, MaxPageLimit);
        
        do
        {
            // The response is disposed at the end of each pass.
            using var response = await apiCall(queryParameters);

            AssertFailure(response, logger);

            if (response.Content is null)
            {
                // A null body ends paging; the total returned is whatever was parsed before, or 0
                // on the first page.
                break;
            }
            
            results.AddRange(response.Content);
            
            bool hasTotalCountHeader =
                response.Headers.TryGetValues("X-Total-Count", out var values);
            
            // When the parse fails, totalCountHeaderValue is set to 0, so 0 is returned with the
            // items from this page.
            if (!hasTotalCountHeader || !int.TryParse(values.FirstOrDefault(), out totalCountHeaderValue))
            {
                logger.Warn("TotalCount header is missing or invalid in the response. Breaking to avoid infinite loop.");
                break;
            }
            
            // A short page means the server has nothing more to send.
            if (response.Content.Count < queryParameters.Limit || results.Count >= requestedLimit)
            {
                break;
            }
            
            // Example: a total of 230 and page size 100 gives requests at Skip 0, 100 and 200,
            // each adding 100, 100 and 30 items; the loop stops at the short page.
            queryParameters.Skip = queryParameters.Skip + queryParameters.Limit; 
        } while (queryParameters.Skip < totalCountHeaderValue);
            
        return (results, totalCountHeaderValue);
    }

    /// <summary>
    /// Does nothing on success. On failure it logs typeof(T).Name as the service together with the
    /// status, reason and problem details, then throws the converted ApiException.
    /// </summary>
    public void AssertFailure<T>(IApiResponse<T> response, ILogger logger)
    {
        if (!response.IsSuccessStatusCode)
        {
            logger.Error(response.Error,
                $"{{service}} api request failed, Status: {{HttpStatusCode}}, Reason: {{Reason}}, ProblemDetails: {{@ProblemDetail}}",
                typeof(T).Name,
                response.StatusCode,
                response.ReasonPhrase,
                response.Error.ToProblemDetails());

            throw response.Error.ToApiException<T>();
        }
    }
}
