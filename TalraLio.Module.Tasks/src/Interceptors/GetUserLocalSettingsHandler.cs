/*
 * Returns all of the user's local settings as an OK stream for GET requests to the
 * account/local-settings address.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using TalraLio.Client.API.Telemetry;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetUserLocalSettingsHandler : RequestHandlerBase
    {
        private readonly IUserSettingsService _userSettingsService;

        public override HttpMethod[] Methods { get { return new[] { HttpMethod.Get }; } }
        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*account/local-settings.*";

        public GetUserLocalSettingsHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            // The settings service comes from the session rather than from the container passed
            // in.
            _userSettingsService = Session.GetService<IUserSettingsService>();
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // GetAllLocalSettings is synchronous, so Task.Run moves it off the calling thread, and
            // its result is awaited before it is serialized.
            var settings = await Task.Run(() => _userSettingsService.GetAllLocalSettings());
            
            return CreateOkStream(settings);
        }
    }
}
