/*
 * Answers a POST to the local authenticate URI with the current user's profile, the user's role
 * from session info and the rights this user holds. Handle fetches the user from the user service
 * and maps it to a UserAuth. It then fills Rights through AddRights and Role through AddRole
 * before handing the object to CreateOkStream. A missing user, a user with an empty display name,
 * or any exception that is not an ApiException ends in NotAvailable. Any other ApiException ends
 * in a 500 response whose numeric error code is passed as a header.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Serialization;
using TalraLio.Core;
using TalraLio.NetCommon;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using API = TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Model;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class AuthenticateHandler : RequestHandlerBase
    {
        /// <summary>
        /// Taken from Session once, in the constructor. AddRole reads the user role from it on each
        /// request.
        /// </summary>
        private readonly ISessionInfo _sessionInfo;
        private readonly IUserService _userService;
        private readonly IUserRightService _userRightService;

        /// <summary>
        /// The session and JSON serializer come from the Unity container. Both services are
        /// obtained through that session here, once at construction, not per request.
        /// </summary>
        public AuthenticateHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _sessionInfo = Session.SessionInfo;
            _userService = Session.GetService<IUserService>();
            _userRightService = Session.GetService<IUserRightService>();
        }

        /// <summary>
        /// Only POST is declared for this handler.
        /// </summary>
        public override HttpMethod[] Methods => new[] { HttpMethod.Post };

        /// <summary>
        /// Regular expression for the URIs served. "https?" accepts http or https, and the ".*" on
        /// each side of account/authenticate allows any path before it and any query after it.
        /// </summary>
        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*account/authenticate.*";

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            try
            {
                // Any exception from this lookup that is not an ApiException falls to the bare
                // catch below.
                var user = await _userService.GetCurrentUserAsync(true);
                // An empty display name is treated the same as no user. Both raise
                // SessionIsNotLoggedIn, which the first catch turns into NotAvailable.
                if (user is null || string.IsNullOrEmpty(user.DisplayName))
                {
                    throw new ApiException(ErrorCode.SessionIsNotLoggedIn);
                }

                // Emails stays null when the user has no email collection, because of the
                // null-conditional ToArray.
                var userAuth = new Models.UserAuth
                {
                    Id = user.UserGuid,
                    DisplayName = user.DisplayName,
                    Department = user.DepartmentName,
                    DepartmentId = user.DepartmentId,
                    Emails = user.UserEmails?.ToArray(),
                    JobTitle = user.JobTitle,
                    OfficeName = user.OfficeName,
                    ContactInfo = user.ContactInfo
                };

                // Rights and role are added after the profile fields, so the object is complete
                // before it reaches CreateOkStream.
                AddRights(userAuth);
                AddRole(userAuth);

                return CreateOkStream(userAuth);
            }
            catch (ApiException ex) when (ex.ErrorCode == ErrorCode.SessionIsNotLoggedIn)
            {
                return NotAvailable();
            }
            catch (ApiException ex) when (ex.ErrorCode != ErrorCode.SessionIsNotLoggedIn)
            {
                // Access-Control-Expose-Headers lets script in the page read the custom
                // X-Application-Error-Code header on a cross-origin response. The code is sent as
                // the enum's integer value, so an ErrorCode of 42 goes out as "42".
                var headers = new Dictionary<string, string>
                {
                    ["Access-Control-Expose-Headers"] = string.Join(", ", new[] { "X-Application-Error-Code" }),
                    ["X-Application-Error-Code"] = ((int)ex.ErrorCode).ToString()
                };

                // The headers are handed to Webview2Settings before the 500 response is created.
                Webview2Settings.SetCoreWebView2Headers(headers);
                return WebResourceResponse.Create(System.Net.HttpStatusCode.InternalServerError);
            }
            catch
            {
                // Any other exception, including one thrown while checking rights or reading the
                // role, is also reported as NotAvailable rather than with an error code.
                return NotAvailable();
            }
        }

        /// <summary>
        /// Builds the rights list in the fixed order of the calls below, keeping only the rights
        /// that UserHasRight grants. A user holding none gets an empty array, not null.
        /// </summary>
        private void AddRights(Models.UserAuth userAuth)
        {          
            // We need to add user rights available in the WebView, Tasks module
            // for web API authorisation functionality.

            var rights = new List<string>();
            CheckUserHasRight(PelriRo.UserRights.CreateNowTask, rights);
            CheckUserHasRight(PelriRo.UserRights.CreateTaskOnBehalfOf, rights);
            CheckUserHasRight(PelriRo.UserRights.CreateNowTaskOnBehalfOfAllUsers, rights);
            CheckUserHasRight(PelriRo.UserRights.EditExistingNowTask, rights);
            CheckUserHasRight(PelriRo.UserRights.MergeEmailReplies, rights);
            CheckUserHasRight(PelriRo.UserRights.FileNew, rights);
            CheckUserHasRight(PelriRo.UserRights.FileImport, rights);
            CheckUserHasRight(PelriRo.UserRights.SubmitOnBehalfOf, rights);
            CheckUserHasRight(PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser, rights);
            CheckUserHasRight(PelriRo.UserRights.EnableSplitTask, rights);
            CheckUserHasRight(PelriRo.UserRights.PreviewTask, rights);
            CheckUserHasRight(PelriRo.UserRights.OverrideSubmittedBy, rights);
            CheckUserHasRight(PelriRo.UserRights.PasswordProtect, rights);
            CheckUserHasRight(PelriRo.UserRights.FileUnlock, rights);
            CheckUserHasRight(PelriRo.UserRights.ChangeWorkType, rights);
            CheckUserHasRight(PelriRo.UserRights.EnableFormTemplate, rights);
            CheckUserHasRight(PelriRo.UserRights.RemoveOtherUsersAttachments, rights);
            CheckUserHasRight(PelriRo.UserRights.AttachFiles, rights);
            CheckUserHasRight(PelriRo.UserRights.ShowEffortEstimate, rights);
            CheckUserHasRight(PelriRo.UserRights.EditEffortEstimate, rights);
            CheckUserHasRight(PelriRo.UserRights.SetRequestedDeadline, rights);
            CheckUserHasRight(PelriRo.UserRights.EditRequestedDeadline, rights);
            CheckUserHasRight(PelriRo.UserRights.EditPriorityDeadline, rights);
            CheckUserHasRight(PelriRo.UserRights.OverrideMissedDeadlines, rights);
            CheckUserHasRight(PelriRo.UserRights.InvokeRestrictedDeadlineActions, rights);
            CheckUserHasRight(PelriRo.UserRights.EnableDocumentCreation, rights);
            userAuth.Rights = rights.ToArray();
        }

        /// <summary>
        /// Checks one right per call. When the user holds it, the right is added in Guid.ToString's
        /// default form, 32 lower-case hex digits in hyphenated groups. Otherwise nothing is added.
        /// </summary>
        private void CheckUserHasRight(Guid right, List<string> rights)
        {
            if (_userRightService.UserHasRight(right))
            {
                rights.Add(right.ToString());
            }
        }

        /// <summary>
        /// The role comes from the session's UserInfo, not from the user record fetched in Handle.
        /// </summary>
        private void AddRole(Models.UserAuth userAuth)
        {
            userAuth.Role = _sessionInfo.UserInfo.UserRole;
        }
    }
}
