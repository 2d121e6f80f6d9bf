/*
 * Answers GET requests for users made by the embedded web view, returning converted user models
 * plus a total count. Handle first checks that the session is logged in, then reads the query
 * string and chooses between a lookup by explicit IDs and a paged search built by
 * CreateSearchQuery. The total reaches page script through an X-Total-Count header. API failures
 * become an error-code header with status 500, except auth errors, which yield NotAvailable.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Org.Queries;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using User = TalraLio.Client.API.Model.User;
using UserModel = TalraLio.Module.Tasks.Models.User;

namespace TalraLio.Module.Tasks.Interceptors
{      
    /// <summary>
    /// Provides a handler to intercept requests for users.
    /// </summary>
    internal class GetUsersHandler : RequestHandlerBase
    {
        /// <summary>
        /// Accepts http or https and anything after "users", so query strings and deeper paths
        /// match as well.
        /// </summary>
        public override string UriMatch { get; set; } = "https?://local.talralio.com/users.*";

        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        private readonly IUserService _userService;

        private readonly IModelConverter _modelConverter;

        public static int DefaultSkip => 0;

        public static int DefaultLimit => 10;

        public static class QueryParamKeys
        {
            public const string SearchTerm = "searchTerm";

            public const string AssistantId = "assistantId";

            public const string State = "state";

            public const string Page = "page";

            public const string PageSize = "pageSize";

            public const string Roles = "roles";

            public const string IncludeArchivedUsers = "includeArchivedUsers";

            public const string IncludeServiceUsers = "includeServiceUsers";

            public const string IncludeContactInfo = "includeContactInfo";

            public const string IncludeCurrentUser = "includeCurrentUser";

            public const string UserIds = "userIds";
        }

        /// <inheritdoc />
        public GetUsersHandler(IUnityContainer container) : base(
            container.Resolve<ISession>(),
            container.Resolve<IJsonSerializer>())
        {
            // The converter is required: if it resolves to null, construction fails with a
            // NullReferenceException rather than failing later in Convert.
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException($"{nameof(_modelConverter)}");

            _userService = Session.GetService<IUserService>();
        }

        /// <inheritdoc />
        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // Nothing is fetched unless the session is logged in; any other state answers
            // NotAvailable.
            if (Session.SessionInfo.State != State.LoggedIn)
            {
                return NotAvailable();
            }

            try
            {
                var values = request.ParseQueryString();

                // Kept nullable on purpose: GetUsersById treats only true as inclusion, while
                // CreateSearchQuery passes the value on and may rewrite it.
                values.TryGetValue<bool?>(QueryParamKeys.IncludeCurrentUser, out var includeCurrentUser);

                User[] users;

                int total;

                // An empty or absent userIds list falls through to the paged search, so userIds
                // takes effect only with at least one GUID.
                if (values.TryGetArrayValue<Guid>(QueryParamKeys.UserIds, out var requestedUserIds) && requestedUserIds.Length > 0)
                {
                    (users, total) = await GetUsersById(requestedUserIds, includeCurrentUser, values); ;
                }
                else
                {
                    (users, total) = await GetUsers(values, includeCurrentUser);
                }

                var model = Convert(users);

                // Access-Control-Expose-Headers lets page script read X-Total-Count. These headers
                // go through Webview2Settings, while CreateOkStream receives null for its own
                // headers.
                var headers = new Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", string.Join(", ", "X-Total-Count") },
                    { "X-Total-Count", total.ToString() }
                };

                Webview2Settings.SetCoreWebView2Headers(headers);

                return CreateOkStream(model, headers: null);
            }
            catch (ApiException ex) when (ex.ErrorCode == ErrorCode.AuthError)
            {
                // Auth errors map to NotAvailable, the same answer a logged-out session gets.
                return NotAvailable();
            }
            catch (ApiException ex)
            {
                // Other API errors expose their numeric ErrorCode in X-Application-Error-Code, so
                // the page can tell failures apart behind a bare 500.
                var headers = new Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", string.Join(", ", "X-Application-Error-Code") },
                    { "X-Application-Error-Code", ((int)ex.ErrorCode).ToString() }
                };

                Webview2Settings.SetCoreWebView2Headers(headers);

                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Fetches the requested users and filters them locally; no paging applies, and the total
        /// is the filtered count. For example, take five IDs where one is a service user and one is
        /// the current user, with neither flag set: three users come back, with total 3.
        /// </summary>
        private async Task<(User[], int)> GetUsersById(Guid[] userIds, bool? includeCurrentUser, NameValueCollection queryStringValues)
        {
            var users = await _userService
                .GetUsersByIdAsync(userIds)
                .ConfigureAwait(false);

            queryStringValues.TryGetValue<bool>(QueryParamKeys.IncludeServiceUsers, out var includeServiceUsers, defaultValueFactory: () => false);

            // As in the search, service users are dropped unless includeServiceUsers is true. The
            // current user is dropped unless includeCurrentUser is exactly true; a missing value
            // counts the same as false.
            if (!includeServiceUsers)
            {
                users = users.Where((x) => x.UserType != UserType.Service).ToArray();
            }
            if (includeCurrentUser != true)
            {
                users = users.Where((x) => x.UserGuid != Session.SessionInfo.UserInfo.UserId).ToArray();
            }
            return (users, users.Length);
        }

        private async Task<(User[], int)> GetUsers(NameValueCollection queryStringValues, bool? includeCurrentUser)
        {
            var queryParameter = await CreateSearchQuery(queryStringValues, includeCurrentUser);

            var (users, total) = await _userService.GetUsersAsync(queryParameter);

            return (users, total);
        }

        /// <summary>
        /// Builds the user-service search query from the query string. User types start as Full,
        /// Boss and Profnet, and Service is added only when includeServiceUsers is true. Absent
        /// state and roles stay null, so no filter is sent for them.
        /// </summary>
        private async Task<PagedUserQueryParameter> CreateSearchQuery(NameValueCollection queryStringValues, bool? includeCurrentUser)
        {
            var userTypes = new List<string>
            {
                UserType.Full.ToString(),
                UserType.Boss.ToString(),
                UserType.Profnet.ToString()
            };

            queryStringValues.TryGetValue<string>(QueryParamKeys.SearchTerm, out var searchTerm, null);

            queryStringValues.TryGetValue<bool>(
                QueryParamKeys.IncludeServiceUsers,
                out var includeServiceUsers,
                defaultValueFactory: () => false);

            queryStringValues.TryGetArrayValue<int>(
                QueryParamKeys.State,
                out var states,
                defaultValueFactory: () => null);

            queryStringValues.TryGetArrayValue<int>(
                QueryParamKeys.Roles,
                out var roles,
                defaultValueFactory: () => null);

            if (includeServiceUsers)
            {
                userTypes.Add(UserType.Service.ToString());
            }

            var page = queryStringValues.GetValue(QueryParamKeys.Page, defaultValueFactory: () => 1);

            var pageSize = queryStringValues.GetValue(QueryParamKeys.PageSize, defaultValueFactory: () => DefaultLimit);

            // Page is 1-based. Page 3 with pageSize 20 gives skip 40, and with no parameters page
            // 1 and size 10 give skip 0.
            var skip = (page - 1) * pageSize;

            // With a search term and includeCurrentUser true, the current user is kept only if the
            // term occurs in their display name, compared case-insensitively. The term "ann"
            // against "Joanna" keeps true, while against "Mark" it sets false. A null or false
            // flag is passed on unchanged.
            if(!string.IsNullOrWhiteSpace(searchTerm) && (includeCurrentUser ?? false))
            {
                var currentUser = await _userService.GetCurrentUserAsync(true);

                if(currentUser.DisplayName.ToLower().Contains(searchTerm.ToLower()))
                {
                    includeCurrentUser = true;
                }
                else
                {
                    includeCurrentUser = false;
                }
            }

            // Archived users are left out unless the parameter asks for them. Numeric roles and
            // states are turned into enum names, or stay null when the parameter was absent.
            return new PagedUserQueryParameter()
            {
                Skip = skip,
                Limit = pageSize,
                AssistantId = queryStringValues.GetValue<Guid?>(QueryParamKeys.AssistantId, defaultValueFactory: () => null),
                IncludeArchivedUsers = queryStringValues.GetValue<bool?>(QueryParamKeys.IncludeArchivedUsers, defaultValueFactory: () => false),
                Roles = roles?.ToEnumNames<UserRole>(),
                States = states?.ToEnumNames<UserStatus>(),
                UserTypes = userTypes.ToArray(),
                SearchTerm = searchTerm,
                IncludeCurrentUser = includeCurrentUser
            };
        }

        private UserModel[] Convert(IEnumerable<User> users)
        {
            // Maps each API user to the module's model through the injected converter, keeping the
            // input order.
            return users.Select(u => _modelConverter.Convert(u)).ToArray();
        }
    }
}
