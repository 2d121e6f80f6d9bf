/*
 * Serves the karaoke timeline for a task, taking the last path segment of the URI as the task id.
 * The transcription provider looks up that task's idx file and makes sure it is downloaded, then
 * hands its unencrypted text to the idx converter, whose timeline becomes the body. A task with no
 * idx file, or a conversion that yields null, answers 404.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Module.Tasks.Converters;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Providers = TalraLio.Module.Tasks.Providers;

namespace TalraLio.Module.Tasks.Interceptors
{
	internal class GetKaraokeTimelineHandler : RequestHandlerBase
	{
		private readonly Providers.ITranscriptionProvider _transcriptionProvider;
		private readonly IIdxFileConverter _idxFileConverter;

		public override HttpMethod[] Methods => new[]{HttpMethod.Get};

		public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
		{
			if (webMethodMatch != HttpMethod.Get)
				return null;

			if (!Regex.IsMatch(uriToMatch.ToString(), UriMatch))
				return null;

			if (uriToMatch.Segments.Length >= 3)
				return this;

			return null;
		}

		public override string UriMatch { get; set; } =
			@"https?://local.talralio.com.*/karaoke-timeline.*";

		public GetKaraokeTimelineHandler(IUnityContainer container)
			: base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
		{
			_transcriptionProvider =
				container.Resolve<Providers.ITranscriptionProvider>() ??
				throw new
					NullReferenceException(nameof(_transcriptionProvider));
			_idxFileConverter = container.Resolve<IIdxFileConverter>() ?? throw new NullReferenceException(nameof(_idxFileConverter));
		}
		
		/// <summary>
		/// GET http://local.talralio.com/assets/plugins/bhdocs/karaoke-timeline/{id}
		/// </summary>
		public override async Task<WebResourceResponse> Handle(IWebResourceRequest request,
			JsonSerializer jsonSerializer)
		{
			if (request.Uri.Segments.Count() < 3)
				return null;

			// Uri.Segments keeps the trailing slash on each segment, so
			// ".../karaoke-timeline/abc/" gives "abc/", which is trimmed to "abc".
			var taskId = request.Uri.Segments.Last().TrimEnd('/');
			var response = await Task.Run(async () =>
			{
				var idxFile = _transcriptionProvider.GetIdxFile(taskId);
				if (idxFile == null)
					return null;
				// The download is awaited before GetUnencryptedText reads the file, so the text is
				// read only after this step completes.
				await _transcriptionProvider.EnsureFileIsDownloaded(idxFile);
				return _idxFileConverter.ConvertToKaraokeTimeline(_transcriptionProvider.GetUnencryptedText(idxFile));
			});
			if (response == null)
				return NotFound();
			return CreateOkStream(response);
		}
	}
}
