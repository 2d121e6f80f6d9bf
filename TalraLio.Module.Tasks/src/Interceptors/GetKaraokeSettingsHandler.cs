/*
 * Answers a GET for karaoke playback settings. It reads two boolean local user settings, one for
 * audio highlighting and one for scrolling to the highlight, and returns them together as a
 * KaraokeSettingsModel body.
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
	internal class GetKaraokeSettingsHandler : RequestHandlerBase
	{
		private readonly IUserSettingsService _userSettingsService;

		public override HttpMethod[] Methods => new[]
		{
			HttpMethod.Get
		};

		public override string UriMatch { get; set; } =
			@"https?://local.talralio.com.*karaoke/settings.*";

		public GetKaraokeSettingsHandler(IUnityContainer container)
			: base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
		{
			_userSettingsService =
				Session.GetService<IUserSettingsService>();
		}

		/// <summary>
		/// GET http://local.talralio.com/assets/plugins/bhdocs/karaoke/settings
		/// </summary>
		public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
		{
			// Each synchronous setting read is moved onto the thread pool with Task.Run and
			// awaited in turn, so the second read starts only after the first returns.
			var highlightKaraoke = await Task.Run(() =>
			{
				return _userSettingsService.GetLocalSetting<bool>("KaraokeAudioHighlight");
			});

			var scrollToHighlight = await Task.Run(() =>
			{
				return _userSettingsService.GetLocalSetting<bool>("KaraokeScrollToHighlight");
			});

			// The two flags map one to one onto the response model, and no other setting is read
			// for this reply.
			var response = new Response.KaraokeSettingsModel
			{
				KaraokeHighlightEnabled = highlightKaraoke,
				KaraokeScrollToHighlightEnabled = scrollToHighlight
			};
			return CreateOkStream(response);
		}
	}
}
