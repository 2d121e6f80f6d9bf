/*
 * Returns the profiling field labels. The languages text service is asked for the texts behind two
 * column ids, and their Text values become the display names of the Client and Matter fields in a
 * ProfilingSettings body.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Response = TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Interceptors
{
	internal class GetProfilingSettingsHandler : RequestHandlerBase
	{
		private readonly ILanguagesTextService _languagesTextService;

		public override HttpMethod[] Methods => new[]
		{
			HttpMethod.Get
		};

		public override string UriMatch { get; set; } =
			@"https?://local.talralio.com.*profiling/settings.*";

		public GetProfilingSettingsHandler(IUnityContainer container)
			: base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
		{
			_languagesTextService = Session.GetService<ILanguagesTextService>();
		}

		/// <summary>
		/// GET http://local.talralio.com/assets/plugins/bhappl/profiling/settings
		/// </summary>
		public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
		{
			// Both lookups run together inside one Task.Run, so the synchronous service calls
			// happen on the thread pool and the response is built only once both texts are in
			// hand.
			var settings = await Task.Run(() =>
			{
				// The parent column supplies the Client label and the child column supplies the
				// Matter label.
				var clientLanguageText = _languagesTextService.GetById(TalraLio.NetCommon.PelriRo.Columns.HubProfilingParent);
				var matterLanguageText = _languagesTextService.GetById(TalraLio.NetCommon.PelriRo.Columns.HubProfilingChild);
				return new Response.ProfilingSettings()
				{
					Client = new Response.ProfilingField()
					{
						DisplayName = clientLanguageText.Text,
					},
					Matter = new Response.ProfilingField()
					{
						DisplayName = matterLanguageText.Text,
					}
				};
			});
			return CreateOkStream(settings);
		}
	}
}
