/*
 * Picks the legacy or the current login flow by probing the server. Create first reads the list of
 * API versions. Only when that list is exactly ["v1"] does it request the legacy login URL, and
 * any reply other than 404 selects the legacy flow. Every other path falls back to the current
 * flow: other version lists, an empty list, a 404, or a failed probe, which is logged. Strategies
 * come from the injected delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Models;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Diagnostics;
using Newtonsoft.Json;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication
{
    internal class LoginStrategyFactory : ILoginStrategyFactory
    {
        private readonly IHttpClientWrapper _httpClientWrapper;
        private readonly IUrlProvider _urlProvider;
        private readonly Func<ILoginStrategy> _loginStrategyFactory;
        private readonly Func<ILoginStrategy> _legacyLoginStrategyFactory;

        private const string imanageApiVersion1Tag = "v1";

        public LoginStrategyFactory(IHttpClientWrapper httpClientWrapper, 
            IUrlProvider urlProvider, 
            Func<ILoginStrategy> loginStrategyFactory,
            Func<ILoginStrategy> legacyLoginStrategyFactory)
        {
            _httpClientWrapper = httpClientWrapper ?? throw new ArgumentNullException(nameof(httpClientWrapper));
            _urlProvider = urlProvider ?? throw new ArgumentNullException(nameof(urlProvider));
            _loginStrategyFactory = loginStrategyFactory ?? throw new ArgumentNullException(nameof(loginStrategyFactory));
            _legacyLoginStrategyFactory = legacyLoginStrategyFactory ?? throw new ArgumentNullException(nameof(legacyLoginStrategyFactory));
        }

        public async Task<ILoginStrategy> Create()
        {
            var versions = await GetApiVersions();
            // Example: ["v1"] leads to the probe; ["v1","v2"] or [] go straight to the current
            // flow.
            if (versions.Count == 1 && versions.Contains(imanageApiVersion1Tag))
            {
                try
                {
                    // A throwaway Guid fills the state; the request only checks whether the legacy
                    // endpoint exists.
                    var response = await _httpClientWrapper.GetAsync(_urlProvider.GetLegacyLoginUrl(Guid.NewGuid().ToString()));
                    if (response.StatusCode != System.Net.HttpStatusCode.NotFound)
                    {
                        return _legacyLoginStrategyFactory.Invoke();
                    }
                }
                catch (Exception e)
                {
                    DiagnosticsTrace.Error("iManage connection failed. \nCannot reach server. Please check iManage Server address. \n" + 
                                                    $"Error: {e}\n");
                }
            }
            return _loginStrategyFactory.Invoke();
        }

        /// <summary>
        /// Returns the version names from ApiInfoUrl. Invalid JSON is logged and gives an empty
        /// list, and so does a null at any level of the data. Errors while fetching or reading the
        /// response are not caught here, so they propagate out of Create.
        /// </summary>
        private async Task<List<string>> GetApiVersions()
        {
            var httpResponse = await _httpClientWrapper.GetAsync(_urlProvider.ApiInfoUrl);
            var response = await httpResponse.Content.ReadAsStringAsync();
            ApiInfo apiInfo = new ApiInfo();
            try
            {
                apiInfo = JsonConvert.DeserializeObject<ApiInfo>(response);
            }
            catch (Exception ex)
            {
                DiagnosticsTrace.Error(ex.Message);

                return new List<string>();
            }
            var versions = apiInfo?.Data?.Versions?.Select(x => x.Name).ToList();
            if (versions == null)
            {
                versions = new List<string>();
            }

            return versions;
        }

    }
}
