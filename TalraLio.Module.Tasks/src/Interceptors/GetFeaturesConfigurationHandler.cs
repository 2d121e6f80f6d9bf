/*
 * Answers GET requests for the features configuration by fetching it from the system settings
 * service and returning it serialized in an OK response.
 */
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetFeaturesConfigurationHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods => new[] { HttpMethod.Get };
        public override string UriMatch { get; set; } = @"https?://local.talralio.com/featuresConfig.*";
        private readonly ISystemSettingsService _systemSettingsService;

        public GetFeaturesConfigurationHandler(IUnityContainer container)
            : base(
                container.Resolve<ISession>(),
                container.Resolve<IJsonSerializer>()
            )
        {
            _systemSettingsService = Session.GetService<ISystemSettingsService>();
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // GetFeaturesConfiguration is synchronous, so Task.Run moves the call onto the thread
            // pool, and Handle awaits it without blocking the calling thread.
            var languages = await Task.Run(() =>
            {
                return _systemSettingsService.GetFeaturesConfiguration();
            });

            return CreateOkStream(languages);
        }
    }
}
