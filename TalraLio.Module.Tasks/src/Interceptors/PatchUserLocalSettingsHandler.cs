/*
 * Applies PATCH operations from the page to the user's local settings. The body is deserialised as
 * an array of PatchModel and passed to IUserSettingsWriter.UpdateLocalSettings on a thread-pool
 * thread. Success gives 204 and failure gives 400 with the writer's error message. There is no
 * Match override here, so matching is left to the base class using Methods and UriMatch.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Writers;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using System;
using Task = System.Threading.Tasks.Task;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PatchUserLocalSettingsHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods { get; } = new[] { HttpMethod.Patch };

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*account/local-settings.*";

        private readonly IUserSettingsWriter _userSettingsWriter;

        public PatchUserLocalSettingsHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _userSettingsWriter = container.Resolve<IUserSettingsWriter>() ?? throw new NullReferenceException(nameof(_userSettingsWriter));
        }

        public override async Task<WebResourceResponse?> Handle(
            IWebResourceRequest request,
            Newtonsoft.Json.JsonSerializer jsonSerializer)
        {
            var body = request.Body;
            var operations = JsonSerializer.Deserialize<PatchModel[]>(body);
            var serviceResult = await Task
                                .Run(() =>
                                     _userSettingsWriter.UpdateLocalSettings(operations));

            // A null result from the writer is answered with 400 and an empty message before
            // Success is read.
            if (serviceResult == null)
            {
                return BadRequest(string.Empty);
            }

            return serviceResult.Success ? NoContent() : BadRequest(serviceResult.ErrorMessage);
        }
    }
}
