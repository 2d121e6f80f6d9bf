/*
 * Returns the most recently used values for a form control. The source id is read from the fifth
 * entry of the URI's Segments, an optional parentValue query value narrows the lookup, and the
 * provider's values are serialized as the body.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Task = System.Threading.Tasks.Task;
using Providers = TalraLio.Module.Tasks.Providers;

namespace TalraLio.Module.Tasks.Interceptors
{
	internal sealed class GetMostRecentlyUsedControlHandler : RequestHandlerBase
	{
		private readonly Providers.IMostRecentlyUsedProvider _mostRecentlyUsedProvider;

		public override HttpMethod[] Methods => new[] { HttpMethod.Get };

		public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
		{
			if (webMethodMatch != HttpMethod.Get)
				return null;

			if (!Regex.IsMatch(uriToMatch.ToString(), UriMatch))
				return null;

			if (uriToMatch.Segments.Length >= 5)
				return this;

			return null;
		}

		public override string UriMatch { get; set; } =
			@"https?://local.talralio.com.*/mru/forms/controls.*";

		public GetMostRecentlyUsedControlHandler(IUnityContainer container) :
			base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
		{
			_mostRecentlyUsedProvider = container.Resolve<Providers.IMostRecentlyUsedProvider>() ?? throw new NullReferenceException(nameof(_mostRecentlyUsedProvider));
		}

		public override async Task<WebResourceResponse> Handle(IWebResourceRequest request,
			JsonSerializer jsonSerializer)
		{
			if (request.Uri.Segments.Count() < 5)
				return null;

			var queryParams = request.ParseQueryString();
			// Index 4 is the fifth segment, and its trailing slash is trimmed before the GUID
			// parse.
			var sourceIdString = request.Uri.Segments[4].TrimEnd('/');
			// A non-GUID source id does not get a response from this method; an ApiException is
			// thrown out of Handle instead.
			if (!Guid.TryParse(sourceIdString, out var sourceId))
				throw new ApiException($"SourceId '{sourceIdString}' is not a valid guid.");

			// parentValue is optional, so its absence is not an error and the lookup still runs.
			queryParams.TryGetValue(QueryParamKeys.ParentValue, out string parentValue);

			var mruValues = await Task.Run(() => 
				_mostRecentlyUsedProvider.GetValuesBySourceId(sourceId, parentValue));
			return CreateOkStream(mruValues);
		}

		public static class QueryParamKeys
		{
			public const string SourceId = "sourceId";
			public const string ParentValue = "parentValue";
		}
	}
}
