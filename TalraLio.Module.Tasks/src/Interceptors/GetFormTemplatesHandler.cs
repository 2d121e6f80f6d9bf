/*
 * Serves a GET request that carries a formid query value, which must parse as a GUID. The rest of
 * the query values are turned into search parameters by the predicate builder, and the form
 * template data service runs that search for the request's locale. Each result is cut down to an
 * Id and Name pair and returned as the body. The search result's total count goes out in the
 * X-Total-Count header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AutoMapper;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Module.Tasks.Search;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Client_API_Mapping = TalraLio.Client.API.Services.Interfaces;
using TextSearchModels = TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Interceptors
{
	internal class GetFormTemplatesHandler : RequestHandlerBase
	{
		private readonly IFormTemplateSearchPredicateBuilder<FilteredQueryParameters> _searchPredicateBuilder;
		private readonly Client_API_Mapping.IFormTemplateDataService
			_formTemplateDataService;
		private readonly IMapper _typeMapper;

		public override HttpMethod[] Methods => new[]{HttpMethod.Get};

		/// <summary>
		/// Accepts only GET URIs that match UriMatch and whose Segments array has fewer than three
		/// entries; every other case returns null to decline the request.
		/// </summary>
		public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
		{
			if (webMethodMatch != HttpMethod.Get)
				return null;

			if (!Regex.IsMatch(uriToMatch.ToString(), UriMatch))
				return null;

			if (uriToMatch.Segments.Length < 3)
				return this;

			return null;
		}

		public override string UriMatch { get; set; } =
			@"https?://local.talralio.com.*formtemplates.*formid.*";

		public GetFormTemplatesHandler(IUnityContainer container)
			: base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
		{
			// A null resolution fails construction at once and names the missing field, rather
			// than failing later inside Handle.
			_searchPredicateBuilder = container.Resolve<IFormTemplateSearchPredicateBuilder<FilteredQueryParameters>>() ?? throw new NullReferenceException(nameof(_searchPredicateBuilder));
			_formTemplateDataService = Session
				.GetService<Client_API_Mapping.IFormTemplateDataService>();
			_typeMapper = container.Resolve<IMapper>() ?? throw new NullReferenceException(nameof(_typeMapper));
		}

		/// <summary>
		/// GET http://local.talralio.com/assets/plugins/bhadmin/formtemplates?searchTerm={searchTerm}&page={page}&pageSize={pageSize}
		/// </summary>
		public override async Task<WebResourceResponse> Handle(IWebResourceRequest request,
			JsonSerializer jsonSerializer)
		{
			var queryParams = request.ParseQueryString();
			string formId = queryParams["formid"];
			// A missing or malformed formid answers 400 before any search runs; for example,
			// formid=abc yields a message that quotes 'abc'.
			if (!Guid.TryParse(formId, out Guid Id))
			{
				return BadRequest($"Cannot convert form ID '{formId}' to GUID.");
			}

			var searchParams =
				_searchPredicateBuilder.Build(queryParams);
			// The locale's LCID is passed along with the built parameters, so the same search can
			// return different results for requests with different locales.
			var accessRights = await _formTemplateDataService
				.GetFormTemplates(searchParams, GetLocale(request).LCID)
				.ConfigureAwait(false);

			var mappedItems =
				accessRights.Items.Select(ft => new TextSearchModels.FormTemplateRef()
				{ Id = ft.Id, Name = ft.FormTemplateName}).ToList();

			// Access-Control-Expose-Headers lets script in the page read X-Total-Count, which
			// carries the search result's TotalCount next to the mapped items.
			var headers = new Dictionary<string, string>
		{
			{ "Access-Control-Expose-Headers", string.Join(", ", "X-Total-Count") },
			{ "X-Total-Count", accessRights.TotalCount.ToString() }
		};

			Webview2Settings.SetCoreWebView2Headers(headers);

			return CreateOkStream(mappedItems);
		}

	}
}
