/*
 * Implements the company, environment and user service interfaces as three nested classes that
 * turn each interface call into an HTTP request through Refit. Every method follows one path: it
 * packs its parameters into an object array in declared order, and asks the IRequestBuilder for
 * the delegate matching the method name and a static list of parameter types. It then runs that
 * delegate with the class's HttpClient and awaits the result after casting it to the declared
 * return type. Route, verb and headers come from the interfaces' Refit attributes. Each method
 * exists twice, once public and once as an explicit interface implementation, and both build the
 * same request.
 */
#pragma warning disable
namespace Refit.Implementation
{
    /// <summary>
    /// These attributes on Generated and on each nested class hide the types from editor completion
    /// lists (EditorBrowsable Never), make the debugger step over their code (DebuggerNonUserCode)
    /// and keep them out of coverage reports (ExcludeFromCodeCoverage).
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::TalraLio.Rest.Client.OrgRefitInternalGenerated.Preserve]
    internal static class Generated
    {
        /// <summary>
        /// Serves ICompanyServiceV1, whose one endpoint fetches a company's site by id. The class
        /// has no access modifier inside Generated, so it is private there, and code outside
        /// Generated holds instances only as the interface or as object.
        /// </summary>
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::TalraLio.Rest.Client.OrgRefitInternalGenerated.Preserve]
        class TalraLioRestClientOrgICompanyServiceV1 : global::TalraLio.Rest.Client.Org.ICompanyServiceV1
        {
            /// <summary>
            /// Passed as the first argument to every request delegate, so all calls on this
            /// instance share its base address, default headers and message handlers.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Holds the interface's route and attribute information; every method asks it for a
            /// delegate on each call instead of storing one in a field.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            /// <summary>
            /// Both dependencies are stored as given, with no null checks; a null builder only
            /// shows up as a NullReferenceException when a method is first called.
            /// </summary>
            public TalraLioRestClientOrgICompanyServiceV1(global::System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Parameter types of GetSite, in declaration order. The builder combines them with the
            /// method name to pick the interface method, so they must match the interface signature
            /// type for type or the lookup cannot find a match. Being static readonly, the array is
            /// allocated once and shared by all instances.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(global::System.Guid), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.SiteResponse>> GetSite(global::System.Guid companyId, global::System.Threading.CancellationToken cancellationToken)
            {
                // Values go in the same order as the types array: GetSite(id, token) yields [id,
                // token], the first slot fills {companyId} in /org/v1/companies/{companyId}/site,
                // and the token cancels the send.
                var arguments = new object[] { companyId, cancellationToken };
// nameof ties the lookup string to the interface member, so renaming GetSite on the interface
// breaks the build here instead of failing at run time.
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.ICompanyServiceV1.GetSite), ______typeParameters);
                // The delegate returns object; if it produced a task of any other type, the cast
                // throws InvalidCastException. ConfigureAwait(false) lets the continuation run
                // without returning to the caller's synchronization context.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.SiteResponse>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// A second copy of the same type list for the explicit implementation; the builder
            /// matches the contents, not which field holds them.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.SiteResponse>> global::TalraLio.Rest.Client.Org.ICompanyServiceV1.GetSite(global::System.Guid companyId, global::System.Threading.CancellationToken cancellationToken)
            {
                // Calls made through an ICompanyServiceV1 reference land here rather than in the
                // public GetSite above, because C# maps an interface member to its explicit
                // implementation when one exists.
                var arguments = new object[] { companyId, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.ICompanyServiceV1.GetSite), ______typeParameters0);
                // Because the return type is IApiResponse, a non-success status comes back inside
                // the response object for the caller to check rather than as a thrown
                // ApiException.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.SiteResponse>>)func(Client, arguments)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Serves IEnvironmentServiceV1: the hub application's settings, the map of environment
        /// services, and a HEAD check of whether an app version is compatible.
        /// </summary>
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::TalraLio.Rest.Client.OrgRefitInternalGenerated.Preserve]
        class TalraLioRestClientOrgIEnvironmentServiceV1 : global::TalraLio.Rest.Client.Org.IEnvironmentServiceV1
        {
            /// <summary>
            /// This property also satisfies IEnvironmentServiceV1.Client, so interface callers can
            /// reach the very HttpClient the requests use; disposing it from outside makes later
            /// calls on this instance throw ObjectDisposedException.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;
            /// <summary>
            /// Same pattern as the company class: the client and builder are kept as given and
            /// never replaced.
            /// </summary>
            public TalraLioRestClientOrgIEnvironmentServiceV1(global::System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// GetApplicationSettings takes only the token, so apart from cancellation every call
            /// sends the same request.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.Dictionary<string, string>>> GetApplicationSettings(global::System.Threading.CancellationToken cancellationToken)
            {
                // A one-element array, since the route
                // /org/v1/environment/applications/hub/settings has no placeholders to fill.
                var arguments = new object[] { cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IEnvironmentServiceV1.GetApplicationSettings), ______typeParameters);
                // The body is read as Dictionary<string, string>, and this cast must name the same
                // generic argument that the interface declares.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.Dictionary<string, string>>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Same single-token list as GetApplicationSettings; the method name alone tells the
            /// two lookups apart.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.Dictionary<string, global::TalraLio.Rest.Client.Org.Models.ServiceEndpoint>>> GetEnvironmentServices(global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { cancellationToken };
// The interface puts no Authorization header on this route, unlike the settings route, so this
// delegate sends only the Accept header declared there.
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IEnvironmentServiceV1.GetEnvironmentServices), ______typeParameters0);
                // Each entry maps a string key to a ServiceEndpoint read from the response body.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.Dictionary<string, global::TalraLio.Rest.Client.Org.Models.ServiceEndpoint>>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Two strings then the token. Both strings are path segments, so their order here and
            /// in the arguments array decides which value lands in {channel} and which in {semVer}.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters1 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> VerifyAppVersionCompatibility(string channel, string semVer, global::System.Threading.CancellationToken cancellationToken)
            {
                // Example: channel "stable" and semVer "1.2.3" build HEAD
                // /org/v1/environment/applications/hub/channels/stable/1.2.3; swapping the first
                // two slots would produce /channels/1.2.3/stable with no type error.
                var arguments = new object[] { channel, semVer, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IEnvironmentServiceV1.VerifyAppVersionCompatibility), ______typeParameters1);
                // This result is the non-generic IApiResponse because a HEAD reply carries no
                // body; callers judge compatibility from the status code and headers alone.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit-implementation twin of GetApplicationSettings; calls made through the
            /// interface run this one.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters2 = new global::System.Type[] { typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.Dictionary<string, string>>> global::TalraLio.Rest.Client.Org.IEnvironmentServiceV1.GetApplicationSettings(global::System.Threading.CancellationToken cancellationToken)
            {
                // The array has the same single-slot layout as the public method, so both versions
                // send identical requests.
                var arguments = new object[] { cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IEnvironmentServiceV1.GetApplicationSettings), ______typeParameters2);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.Dictionary<string, string>>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit twin of GetEnvironmentServices, with its own copy of the one-token type
            /// list.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters3 = new global::System.Type[] { typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.Dictionary<string, global::TalraLio.Rest.Client.Org.Models.ServiceEndpoint>>> global::TalraLio.Rest.Client.Org.IEnvironmentServiceV1.GetEnvironmentServices(global::System.Threading.CancellationToken cancellationToken)
            {
                // This request also goes out without an Authorization header, because the headers
                // come from the interface method, not from which implementation runs.
                var arguments = new object[] { cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IEnvironmentServiceV1.GetEnvironmentServices), ______typeParameters3);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.Dictionary<string, global::TalraLio.Rest.Client.Org.Models.ServiceEndpoint>>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit twin of VerifyAppVersionCompatibility; the string-string-token order
            /// must stay in step with the public copy above.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters4 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Org.IEnvironmentServiceV1.VerifyAppVersionCompatibility(string channel, string semVer, global::System.Threading.CancellationToken cancellationToken)
            {
                // Channel first, version second, exactly as in the public method; a swap here
                // would go unnoticed by the type lookup since both are strings.
                var arguments = new object[] { channel, semVer, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IEnvironmentServiceV1.VerifyAppVersionCompatibility), ______typeParameters4);
                // Like the public version, the caller only gets status and headers back from this
                // call.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)func(Client, arguments)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Serves IUserServiceV1 through ten public methods, each mirrored by an explicit
        /// implementation; the routes and HTTP verbs for them live on that interface's attributes.
        /// </summary>
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::TalraLio.Rest.Client.OrgRefitInternalGenerated.Preserve]
        class TalraLioRestClientOrgIUserServiceV1 : global::TalraLio.Rest.Client.Org.IUserServiceV1
        {
            /// <summary>
            /// Every user operation shares this one client, so per-request differences such as
            /// query strings and headers come only from the arguments.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;
            /// <summary>
            /// Stores the same two dependencies as the other classes, without checks.
            /// </summary>
            public TalraLioRestClientOrgIUserServiceV1(global::System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// A request object and the token; how the object is written into the request is
            /// decided by the interface's attributes, not here.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(global::TalraLio.Rest.Client.Org.Models.UserCreateRequest), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserResponse>> CreateUser(global::TalraLio.Rest.Client.Org.Models.UserCreateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                // The body object sits in the array as given; it is not copied or validated before
                // the delegate receives it.
                var arguments = new object[] { body, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.CreateUser), ______typeParameters);
                // On success the response carries a UserResponse describing the created user.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserResponse>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Query object, string, token. GetUsersWhoWorkFor has the same trio after a leading
            /// Guid, so the name and the full list together pick the method.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(global::TalraLio.Rest.Client.Org.Queries.PagedUserQueryParameter), typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.UserResponse>>> GetUsers(global::TalraLio.Rest.Client.Org.Queries.PagedUserQueryParameter queryParams, string acceptLanguage, global::System.Threading.CancellationToken cancellationToken)
            {
                // acceptLanguage is just a string slot here; whether it travels as a header or as
                // a query value is set on the interface.
                var arguments = new object[] { queryParams, acceptLanguage, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUsers), ______typeParameters0);
                // The list of users comes back as ICollection<UserResponse>; paging is driven by
                // the PagedUserQueryParameter argument.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.UserResponse>>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The second type is the closed generic JsonPatchDocument&lt;UserUpdateRequest&gt;
            /// from Microsoft.AspNetCore.JsonPatch, and the lookup needs that exact type argument.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters1 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Org.Models.UserUpdateRequest>), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> UpdateUser(global::System.Guid userId, global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Org.Models.UserUpdateRequest> body, global::System.Threading.CancellationToken cancellationToken)
            {
                // The patch document carries a list of operations rather than a whole
                // UserUpdateRequest, so under JSON Patch only the paths it names are meant to
                // change.
                var arguments = new object[] { userId, body, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.UpdateUser), ______typeParameters1);
                // Only the status and headers are returned, so callers check the status code to
                // see whether the patch was applied.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Guid then token, the same shape as DeleteUser and GetUserGroups; the method name is
            /// what separates these three lookups.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters2 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserResponse>> GetUser(global::System.Guid userId, global::System.Threading.CancellationToken cancellationToken)
            {
                // The userId slot fills the user placeholder in the interface route.
                var arguments = new object[] { userId, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUser), ______typeParameters2);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserResponse>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// A single query object plus token. Unlike GetUsers, this result is an array
            /// (UserLegacySearchResponse[]), not an ICollection, and the cast below must keep that
            /// distinction.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters3 = new global::System.Type[] { typeof(global::TalraLio.Rest.Client.Org.Queries.UserLegacySearchQuery), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserLegacySearchResponse[]>> GetUsersLegacy(global::TalraLio.Rest.Client.Org.Queries.UserLegacySearchQuery query, global::System.Threading.CancellationToken cancellationToken)
            {
                // The query object is passed through in one slot; any splitting into query-string
                // pairs happens inside the delegate.
                var arguments = new object[] { query, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUsersLegacy), ______typeParameters3);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserLegacySearchResponse[]>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Delete returns the non-generic IApiResponse, so success or failure is read from the
            /// status code.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters4 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> DeleteUser(global::System.Guid userId, global::System.Threading.CancellationToken cancellationToken)
            {
                // Only the id and token are needed, so no body goes into the array.
                var arguments = new object[] { userId, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.DeleteUser), ______typeParameters4);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Four types: the Guid first, then the same query, string and token trio that GetUsers
            /// uses.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters5 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::TalraLio.Rest.Client.Org.Queries.PagedUserQueryParameter), typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.UserResponse>>> GetUsersWhoWorkFor(global::System.Guid userId, global::TalraLio.Rest.Client.Org.Queries.PagedUserQueryParameter queryParams, string acceptLanguage, global::System.Threading.CancellationToken cancellationToken)
            {
                // The layout is GetUsers' array shifted right by one: slot 0 is userId, slot 1 the
                // query, slot 2 acceptLanguage, slot 3 the token.
                var arguments = new object[] { userId, queryParams, acceptLanguage, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUsersWhoWorkFor), ______typeParameters5);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.UserResponse>>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Service users use their own request and response types, so this list cannot be
            /// confused with CreateUser's even though both take a body and a token.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters6 = new global::System.Type[] { typeof(global::TalraLio.Rest.Client.Org.Models.ServiceUserCreateRequest), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.ServiceUserResponse>> CreateServiceUser(global::TalraLio.Rest.Client.Org.Models.ServiceUserCreateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                // The arguments mirror CreateUser's layout, with body then token.
                var arguments = new object[] { body, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.CreateServiceUser), ______typeParameters6);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.ServiceUserResponse>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Groups come back as ICollection&lt;GroupResponse&gt; for the given user id.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters7 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.GroupResponse>>> GetUserGroups(global::System.Guid userId, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { userId, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUserGroups), ______typeParameters7);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.GroupResponse>>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Two Guids then the token. Since both ids share a type, the lookup cannot detect them
            /// being swapped in the arguments array.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters8 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::System.Guid), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.SpeakerProfileResponse>> GetSpeakerProfile(global::System.Guid userId, global::System.Guid speakerProfileId, global::System.Threading.CancellationToken cancellationToken)
            {
                // Example: GetSpeakerProfile(u, p, t) yields [u, p, t], and u must stay first so
                // that it fills the user placeholder while p fills the profile placeholder.
                var arguments = new object[] { userId, speakerProfileId, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetSpeakerProfile), ______typeParameters8);
                // The response is a single SpeakerProfileResponse, not a collection.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.SpeakerProfileResponse>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit twin of CreateUser, which interface calls reach; it uses the same type
            /// list in a separate field.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters9 = new global::System.Type[] { typeof(global::TalraLio.Rest.Client.Org.Models.UserCreateRequest), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserResponse>> global::TalraLio.Rest.Client.Org.IUserServiceV1.CreateUser(global::TalraLio.Rest.Client.Org.Models.UserCreateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { body, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.CreateUser), ______typeParameters9);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserResponse>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit twin of GetUsers; query, language and token must keep the public
            /// method's order.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters10 = new global::System.Type[] { typeof(global::TalraLio.Rest.Client.Org.Queries.PagedUserQueryParameter), typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.UserResponse>>> global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUsers(global::TalraLio.Rest.Client.Org.Queries.PagedUserQueryParameter queryParams, string acceptLanguage, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParams, acceptLanguage, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUsers), ______typeParameters10);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.UserResponse>>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit twin of UpdateUser; the JsonPatchDocument type argument must match the
            /// public list exactly.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters11 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Org.Models.UserUpdateRequest>), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Org.IUserServiceV1.UpdateUser(global::System.Guid userId, global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Org.Models.UserUpdateRequest> body, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { userId, body, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.UpdateUser), ______typeParameters11);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)func(Client, arguments)).ConfigureAwait(false);
            }

            private static readonly global::System.Type[] ______typeParameters12 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserResponse>> global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUser(global::System.Guid userId, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { userId, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUser), ______typeParameters12);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserResponse>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit twin of GetUsersLegacy; its cast must also use the array result type.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters13 = new global::System.Type[] { typeof(global::TalraLio.Rest.Client.Org.Queries.UserLegacySearchQuery), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserLegacySearchResponse[]>> global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUsersLegacy(global::TalraLio.Rest.Client.Org.Queries.UserLegacySearchQuery query, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { query, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUsersLegacy), ______typeParameters13);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.UserLegacySearchResponse[]>>)func(Client, arguments)).ConfigureAwait(false);
            }

            private static readonly global::System.Type[] ______typeParameters14 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Org.IUserServiceV1.DeleteUser(global::System.Guid userId, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { userId, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.DeleteUser), ______typeParameters14);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit twin of GetUsersWhoWorkFor, with the leading Guid followed by the
            /// GetUsers trio.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters15 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::TalraLio.Rest.Client.Org.Queries.PagedUserQueryParameter), typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.UserResponse>>> global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUsersWhoWorkFor(global::System.Guid userId, global::TalraLio.Rest.Client.Org.Queries.PagedUserQueryParameter queryParams, string acceptLanguage, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { userId, queryParams, acceptLanguage, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUsersWhoWorkFor), ______typeParameters15);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.UserResponse>>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit twin of CreateServiceUser.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters16 = new global::System.Type[] { typeof(global::TalraLio.Rest.Client.Org.Models.ServiceUserCreateRequest), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.ServiceUserResponse>> global::TalraLio.Rest.Client.Org.IUserServiceV1.CreateServiceUser(global::TalraLio.Rest.Client.Org.Models.ServiceUserCreateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { body, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.CreateServiceUser), ______typeParameters16);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.ServiceUserResponse>>)func(Client, arguments)).ConfigureAwait(false);
            }

            private static readonly global::System.Type[] ______typeParameters17 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.GroupResponse>>> global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUserGroups(global::System.Guid userId, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { userId, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetUserGroups), ______typeParameters17);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Org.Models.GroupResponse>>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit twin of GetSpeakerProfile; the two Guids keep the user-then-profile
            /// order here too.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters18 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::System.Guid), typeof(global::System.Threading.CancellationToken) };
            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.SpeakerProfileResponse>> global::TalraLio.Rest.Client.Org.IUserServiceV1.GetSpeakerProfile(global::System.Guid userId, global::System.Guid speakerProfileId, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { userId, speakerProfileId, cancellationToken };
var func = requestBuilder.BuildRestResultFuncForMethod(nameof(global::TalraLio.Rest.Client.Org.IUserServiceV1.GetSpeakerProfile), ______typeParameters18);
                // As with every method here, non-success statuses come back inside the
                // IApiResponse for the caller to inspect.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Org.Models.SpeakerProfileResponse>>)func(Client, arguments)).ConfigureAwait(false);
            }
        }
    }
}
#pragma warning restore
