/*
 * Returns the most recently used "requested by" value as a MostRecentlyUsedData body. The provider
 * is queried asynchronously, and when it has a value the model converter turns it into the
 * response's RequestedBy.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Providers;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors
{
	internal class GetMostRecentlyRequestedByHandler : RequestHandlerBase
	{
		private readonly IMostRecentlyUsedProvider _mostRecentlyUsedProvider;
		private readonly IModelConverter _modelConverter;

		public override HttpMethod[] Methods => new[] { HttpMethod.Get };

		public override string UriMatch { get; set; } =
			@"https?://local.talralio.com/mru/tasks.*";

		public GetMostRecentlyRequestedByHandler(IUnityContainer container)
			: base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
		{
			// Both dependencies come from the container, and a null resolution fails construction
			// with the field's name.
			_mostRecentlyUsedProvider =
				container.Resolve<IMostRecentlyUsedProvider>() ?? throw new
					NullReferenceException(nameof(_mostRecentlyUsedProvider));
			_modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException(nameof(_modelConverter));
		}

		public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
		{
			// This object is returned with 200 in every case, so when the provider yields null the
			// client receives it with RequestedBy never set.
			var response = new MostRecentlyUsedData();

			var requestedBy = await _mostRecentlyUsedProvider.GetRequestedByAsync();
			if (requestedBy != null)
				response.RequestedBy = _modelConverter.Convert(requestedBy);

			return CreateOkStream(response);
		}
	}
}
