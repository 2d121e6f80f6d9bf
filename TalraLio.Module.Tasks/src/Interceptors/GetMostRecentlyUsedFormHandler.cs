/*
 * Returns the most recently used control values for a form whose id is taken from the fourth entry
 * of the URI's Segments. When the id is the profiling form's id, the provider supplies its values;
 * any other form id gets an empty list.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Providers;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Module.Tasks.Interceptors
{
	internal sealed class GetMostRecentlyUsedFormHandler : RequestHandlerBase
	{
		private readonly IMostRecentlyUsedProvider _mostRecentlyUsedProvider;

		public override HttpMethod[] Methods => new[] { HttpMethod.Get };

		public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
		{
			if (webMethodMatch != HttpMethod.Get)
				return null;

			if (!Regex.IsMatch(uriToMatch.ToString(), UriMatch))
				return null;

			// Exactly four Segments are required, as in /mru/forms/{formId}. This keeps
			// /mru/forms/controls/{id}, which also matches the broader UriMatch, from being
			// claimed here.
			if (uriToMatch.Segments.Length == 4)
				return this;

			return null;
		}

		public override string UriMatch { get; set; } =
			@"https?://local.talralio.com.*/mru/forms.*";

		public GetMostRecentlyUsedFormHandler(IUnityContainer container)
			: base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
		{
			_mostRecentlyUsedProvider =
				container.Resolve<IMostRecentlyUsedProvider>() ?? throw new
					NullReferenceException(nameof(_mostRecentlyUsedProvider));
		}

		public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
		{
			if (request.Uri.Segments.Count() < 4)
				return null;

			var formId = request.Uri.Segments[3].TrimEnd('/');

			// Guid.ToString() yields the hyphenated form and the comparison ignores case, so an
			// upper-case id in the URI still selects the profiling form.
			var response = await Task.Run(() =>
				TalraLio.NetCommon.Forms.Profiling.Id.ToString().Equals(formId, StringComparison.InvariantCultureIgnoreCase)
					? _mostRecentlyUsedProvider.GetProfilingForm()
					: new System.Collections.Generic.List<MostRecentlyUsedControl>());

			return CreateOkStream(response);
		}

		public static class ParamKeys
		{
			public const string FormId = "formId";
		}
	}
}
