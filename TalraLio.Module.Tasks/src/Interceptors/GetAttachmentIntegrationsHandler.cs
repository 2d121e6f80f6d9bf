/*
 * Answers the web view's GET requests for attachment settings with the discovered attachment
 * add-ins and the file limits around them. Handle waits for add-in discovery and converts each
 * add-in through the model converter. It combines them with the validator's count and size limits,
 * the user's stored default add-in and the URL flag from AllowUrls into one AttachmentConfig. When
 * discovery yields nothing it returns no content. ApiExceptions become either a not-available
 * response or a 500 that carries the error code in a header.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Core;
using TalraLio.Module.Tasks.Models;
using TalraLio.NetCommon;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using AttachmentAddIn = TalraLio.Module.Tasks.Models.AttachmentAddIn;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetAttachmentIntegrationsHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods => new[] { HttpMethod.Get };
        public override string UriMatch { get; set; } = @"https?://local.talralio.com/integrations/attachments.*";

        private readonly IAttachmentAddInManager _attachmentAddInManager;
        private readonly IModelConverter _modelConverter;
        private readonly IFileValidatorSettings _fileValidatorSettings;
        private readonly IFileValidator _fileValidator;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IUserRightService _userRightService;
        /// <summary>
        /// Overwritten on every request that finds add-ins, so it holds the latest value read from
        /// the local setting.
        /// </summary>
        private Guid _defaultAddInId;

        public GetAttachmentIntegrationsHandler(IUnityContainer container) 
            : base(
                container.Resolve<ISession>(),
                container.Resolve<IJsonSerializer>()
            )
        {
            // Each dependency resolved from the container throws at construction if Resolve
            // returns null; the two session services below are not checked.
            _attachmentAddInManager = container.Resolve<IAttachmentAddInManager>() ?? throw new NullReferenceException(nameof(_attachmentAddInManager));
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException(nameof(_modelConverter));
            _fileValidatorSettings = container.Resolve<IFileValidatorSettings>() ?? throw new NullReferenceException(nameof(_fileValidatorSettings));
            _fileValidator = container.Resolve<IFileValidator>() ?? throw new NullReferenceException(nameof(_fileValidator));
            _userSettingsService = Session.GetService<IUserSettingsService>();
            _userRightService = Session.GetService<IUserRightService>();
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            try
            {
                // Awaits the manager's discovery task, so a request made before discovery has
                // completed waits for it rather than answering early.
                var addIns = await _attachmentAddInManager.AddInDiscoveryTask;
                if (addIns.Any())
                {
                    // When the setting is missing or not a GUID, TryParse leaves the field as
                    // Guid.Empty, and that value is sent as the default add-in ID.
                    Guid.TryParse(_userSettingsService.GetLocalSetting<string>("DefaultFileAttachmentAddIn"), out _defaultAddInId);
                    var attachmentAddIns = addIns.Select(x => _modelConverter.Convert(x)).ToArray();
          
                    return CreateOkStream(new AttachmentConfig
                    {
                        MaxFileCount = _fileValidatorSettings.MaximumAcceptedFileCount,
                        MaxFileSize = _fileValidatorSettings.MaximumAcceptedFileSize,
                        AddIns = attachmentAddIns,
                        DefaultAddInId = _defaultAddInId,
                        AllowUrls = await AllowUrls()
                    });
                } 
                      
                return NoContent();
            }
            catch (ApiException e) when (e.ErrorCode == ErrorCode.AddInCommunications)
            {               
                // The exception filter catches add-in communication failures first and reports
                // them as not available; any other ApiException falls through to the next clause.
                return NotAvailable();
            }
            catch (ApiException e)
            {
                // Listing X-Application-Error-Code in Access-Control-Expose-Headers lets page
                // script read the numeric error code from the 500 response.
                var headers = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", string.Join(", ", "X-Application-Error-Code") },
                    { "X-Application-Error-Code", ((int)e.ErrorCode).ToString() },
                };
                Webview2Settings.SetCoreWebView2Headers(headers);

                return WebResourceResponse.Create(System.Net.HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Returns true if the current user has the <see cref="PelriRo.UserRights.AttachFiles" /> right and the "url" extension is allowed.
        /// </summary>
        private async Task<bool> AllowUrls()
        {
            // The allowed extension list is fetched on every call, before the user right is
            // checked.
            var extensions = await _fileValidator.GetAllowedFileExtensionsAsync();
            return _userRightService.UserHasRight(PelriRo.UserRights.AttachFiles) && extensions.Contains("url");
        }
    }
}
