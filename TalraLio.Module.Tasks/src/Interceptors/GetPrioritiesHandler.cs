/*
 * Answers the priorities lookup. An id query value that parses as a GUID fetches one priority;
 * otherwise a paged, optionally name-filtered list is fetched from the priority service. Both
 * paths return a JSON array and report the count through X-Total-Count. An ApiException with a
 * data access failure becomes NotAvailable, and any other error code becomes a 500 whose
 * X-Application-Error-Code header carries the numeric code.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors
{
	internal class GetPrioritiesHandler : RequestHandlerBase
	{
		private readonly IPriorityService _priorityService;
		public override HttpMethod[] Methods => new[] { HttpMethod.Get };

		public GetPrioritiesHandler(IUnityContainer container)
			: base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
		{
			_priorityService = Session.GetService<IPriorityService>();
		}

		/// <summary>
		/// These are the defaults used when the page or pageSize query values are absent.
		/// </summary>
		public static int FirstPage => 1;
		public static int DefaultPageSize => 10;

		public override string UriMatch { get; set; } = @"https?://local.talralio.com.*/priorities.*";

		/// <summary>
		/// GET /assets/plugins/bhcontrols/priorities?searchTerm={searchTerm}&page={page}&pageSize={pageSize}
		/// </summary>
		public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
		{
			try
			{
				if (HasPriorityIdFilter(request, out var priorityId))
					return await GetPriorityAsync(priorityId);

				return await GetPrioritiesAsync(request);
			}
			catch (ApiException e) when (e.ErrorCode == ErrorCode.DataAccessFailure)
			{
				return NotAvailable();
			}
			catch (ApiException e) when (e.ErrorCode != ErrorCode.DataAccessFailure)
			{
				// Exposing this header lets page script read the numeric error code from the 500
				// reply.
				var headers = new System.Collections.Generic.Dictionary<string, string>
				{
					{ "Access-Control-Expose-Headers", string.Join(", ", "X-Application-Error-Code") },
					{ "X-Application-Error-Code", ((int)e.ErrorCode).ToString() }
				};
				Webview2Settings.SetCoreWebView2Headers(headers);
				return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
			}
		}

		private async Task<WebResourceResponse> GetPrioritiesAsync(IWebResourceRequest request)
		{
			var queryParameters = CreateQueryParameters(request);

			var queryResult = await _priorityService
				.GetPriorities(queryParameters)
				.ConfigureAwait(false);

			var headers = new System.Collections.Generic.Dictionary<string, string>
			{
				{ "Access-Control-Expose-Headers", string.Join(", ", "X-Total-Count") },
				{ "X-Total-Count", queryResult.TotalCount.ToString() }
			};

			Webview2Settings.SetCoreWebView2Headers(headers);

			return CreateOkStream(queryResult.Items);
		}

		private async Task<WebResourceResponse> GetPriorityAsync(Guid priorityId)
		{
			var priority = await _priorityService
				.GetPriority(priorityId)
				.ConfigureAwait(false);

			var headers = new System.Collections.Generic.Dictionary<string, string>
			{
				{ "Access-Control-Expose-Headers", string.Join(", ", "X-Total-Count") },
				{ "X-Total-Count", "1" }
			};

			Webview2Settings.SetCoreWebView2Headers(headers);

			// The single priority is wrapped in an array with a count of 1, so the caller sees the
			// same shape as a list reply.
			return CreateOkStream(new[] { priority });
		}

		private static bool HasPriorityIdFilter(IWebResourceRequest request, out Guid priorityId)
		{
			priorityId = Guid.Empty;
			var queryParams = request.ParseQueryString();
			// An id that is present but not a valid GUID returns false, so the request falls
			// through to the list query and priorityId stays Guid.Empty.
			if (queryParams.TryGetValue(QueryParamKeys.Id, out string priorityIdStr) &&
				Guid.TryParse(priorityIdStr, out Guid priorityGuid))
			{
				priorityId = priorityGuid;
				return true;
			}

			return false;
		}

		private FilteredQueryParameters CreateQueryParameters(
			IWebResourceRequest request)
		{
			var queryParams = request.ParseQueryString();
			var userId = Session.UserId;
			// Paging is converted to offset form; for example, page 3 with pageSize 10 gives Skip
			// 20 and Limit 10, and the defaults give Skip 0 and Limit 10.
			var page = queryParams.GetValue<int>("page", () => FirstPage);
			var pageSize = queryParams.GetValue<int>("pageSize", () => DefaultPageSize);
			var filterCondition = new StringBuilder();

			// Single quotes in the term are doubled so it stays inside the quoted literal, so
			// O'Neil becomes name ct 'O''Neil'. Without a searchTerm the filter is an empty
			// string.
			if (queryParams.TryGetValue(QueryParamKeys.SearchTerm, out string searchTerm))
				filterCondition.Append($"name ct '{searchTerm.Replace("'", "''")}'");
			
			return new FilteredQueryParameters
			{
				UserId = userId,
				Limit = pageSize,
				Skip = (page - 1) * pageSize,
				Filter = filterCondition.ToString()
			};
		}
		public static class QueryParamKeys
		{
			public const string SearchTerm = "searchTerm";
			public const string Page = "page";
			public const string PageSize = "pageSize";
			public const string Id = "id";
		}
	}
}
