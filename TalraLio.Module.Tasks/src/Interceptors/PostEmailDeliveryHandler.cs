/*
 * Turns a transcription posted by the page into an email file and opens it with the operating
 * system. Handle deserialises a TranscriptionEmail and rejects a missing body with 400. On a
 * thread-pool thread it builds the file content and creates the file under the current session's
 * user name. It then starts a process on the file path and marks the file for deletion before
 * answering 204.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Module.Tasks.Helpers;
using TalraLio.Module.Tasks.Models;
using TalraLio.Shared.WebBrowserControl;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using Newtonsoft.Json;
using System;
using Task = System.Threading.Tasks.Task;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PostEmailDeliveryHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods { get; } = new[] { HttpMethod.Post };

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*transcription/email-delivery.*";

        private readonly IEmailFileService _emailFileService;
        private readonly IEmailFileHelper _emailFileHelper;
        private readonly ISystemProcessHelper _systemProcessHelper;

        public PostEmailDeliveryHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            // The email file service comes from the session, while the two helpers come from the
            // container, and each null result stops construction.
            _emailFileService = Session.GetService<IEmailFileService>() ?? throw new NullReferenceException($"Failed to initialize instance of {nameof(IEmailFileService)}");
            _emailFileHelper = container.Resolve<IEmailFileHelper>() ?? throw new NullReferenceException(nameof(_emailFileHelper));
            _systemProcessHelper = container.Resolve<ISystemProcessHelper>() ?? throw new NullReferenceException(nameof(_systemProcessHelper));
        }
        public override async Task<WebResourceResponse?> Handle(
            IWebResourceRequest request,
            Newtonsoft.Json.JsonSerializer jsonSerializer)
        {
            var body = request.Body;

            var model = JsonSerializer.Deserialize<TranscriptionEmail>(body);

            // The null-conditional covers both a null model and a blank BodyHtml, so model is
            // non-null after this check. A missing Title becomes an empty string.
            if (string.IsNullOrWhiteSpace(model?.BodyHtml))
            {
                return BadRequest("BodyHtml is empty");
            }

            var userEmailInfo = await Task.Run(() =>
                                                   {
                                                       var fileContent = _emailFileHelper.BuildContent(model.Title ?? string.Empty, model.BodyHtml);
                                                       return _emailFileService.CreateEmailFile(Session.SessionInfo.UserInfo.UserName, fileContent);
                                                   }
                                              );

            // The file is marked for deletion only after Start has been called on its path, and
            // the result of Start is not checked.
            _systemProcessHelper.Start(userEmailInfo.FilePath);
            _emailFileService.MarkFileForDeletion(userEmailInfo.FilePath);

            return NoContent();
        }

    }
}
