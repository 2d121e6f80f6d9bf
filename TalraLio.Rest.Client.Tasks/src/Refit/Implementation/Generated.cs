/*
 * Implements a set of service interfaces by forwarding each call to Refit's IRequestBuilder, which
 * turns the call into an HTTP request sent on an HttpClient. Each nested class receives one
 * HttpClient and one IRequestBuilder in its constructor and keeps them for its lifetime. Each
 * method packs its arguments into an object array and asks the builder for a delegate by method
 * name and parameter-type array. It then invokes that delegate with the client and the arguments
 * and awaits the Task the delegate returns. The name string, the static Type array and the order
 * of values in the argument array must all agree with the interface method being served: the
 * builder finds the method by name plus types and then reads the values by position. Every
 * operation is written twice, once as a public method and once as an explicit interface
 * implementation with its own Type array, and calls made through the interface reach the explicit
 * one.
 */
namespace Refit.Implementation {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// ExcludeFromCodeCoverage keeps these forwarding classes out of coverage figures,
    /// DebuggerNonUserCode makes the debugger step over them, and EditorBrowsable(Never) hides them
    /// from code completion; the same attribute set sits on every nested class below. Generated is
    /// static, so it is never instantiated and only holds the private nested implementations, which
    /// code outside Generated can create only by reflection and then use through the interface each
    /// one implements.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [global::TalraLio.Rest.Client.TasksRefitInternalGenerated.Preserve]
    [Obfuscation(Exclude = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class Generated
    {
        /// <summary>
        /// Serves the configuration interface with three operations: two paged lists and one
        /// settings lookup, each written as a public method and as an explicit implementation. It
        /// also implements IApiContract, so one object can be passed wherever either type is
        /// expected.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::TalraLio.Rest.Client.TasksRefitInternalGenerated.Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class TalraLioRestClientTasksIConfigServiceV1 : global::TalraLio.Rest.Client.Tasks.IConfigServiceV1, global::TalraLio.Rest.Client.Common.Contracts.IApiContract
        {
            /// <summary>
            /// Readonly and set only in the constructor. This class builds no URL, header or body
            /// itself; all of that is done by the delegate this builder returns from each call to
            /// BuildRestResultFuncForMethod.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// Get-only and assigned once in the constructor, so every request from this instance
            /// goes through the same HttpClient, with whatever base address and handlers the caller
            /// gave it before construction.
            /// </summary>
            public HttpClient Client { get; }

            /// <summary>
            /// Stores both dependencies without checking them for null; a null builder surfaces as
            /// a NullReferenceException the first time any method on this instance is called, not
            /// here.
            /// </summary>
            public TalraLioRestClientTasksIConfigServiceV1(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Public form of GetEmailInboxes, paired with ______typeParameters, whose entries
            /// {PagedQueryParameters, CancellationToken} must match the interface signature in
            /// count, type and order, because the builder looks the method up by this name and
            /// these types together.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Config.EmailInboxMapping>>> GetEmailInboxes(global::TalraLio.Rest.Client.Tasks.Queries.PagedQueryParameters pagedQueryParameters,global::System.Threading.CancellationToken cancellationToken)
            {
                // Order matters: the builder's delegate takes a plain object array, so index 0
                // must hold the paging object and index 1 the token, in the same order as the Type
                // array; the CancellationToken struct is boxed to fit into the array.
                var arguments = new object[] { pagedQueryParameters, cancellationToken };
                // Four steps in one expression: build the delegate for GetEmailInboxes, cast it to
                // Func<HttpClient, object[], object>, invoke it with Client and the arguments,
                // then cast the returned object to the exact Task type and await it. Either cast
                // throws InvalidCastException if the builder returns something of another shape.
                // ConfigureAwait(false) lets the rest of the method run without returning to the
                // caller's synchronization context.
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Config.EmailInboxMapping>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetEmailInboxes", ______typeParameters, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Same shape as GetEmailInboxes except for the name and the element type of the
            /// returned collection; the two methods take identical parameter types, so only the
            /// name string keeps their lookups apart.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Config.Integration>>> GetIntegrations(global::TalraLio.Rest.Client.Tasks.Queries.PagedQueryParameters pagedQueryParameters,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { pagedQueryParameters, cancellationToken };
                // Worked case: if this string read GetEmailInboxes, the lookup would still succeed
                // because the types match, but the delegate would produce a Task of
                // EmailInboxMapping collections. Task<T> is a class and not covariant, so the cast
                // to a Task of Integration collections would throw InvalidCastException at
                // runtime.
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Config.Integration>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetIntegrations", ______typeParameters0, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Takes only a token, so its Type array has a single entry; the result wraps one
            /// AudioSettingResponse rather than a collection.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Config.AudioSettingResponse>> GetAudioSettings(global::System.Threading.CancellationToken cancellationToken)
            {
                // One-element array: besides the client, the token at index 0 is all the delegate
                // receives for this call.
                var arguments = new object[] { cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Config.AudioSettingResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetAudioSettings", ______typeParameters1, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Explicit implementation: when a caller holds this object as IConfigServiceV1, C#
            /// binds the interface method here rather than to the public method of the same name
            /// above, so this is the path interface callers take. It uses its own array,
            /// ______typeParameters2, whose contents equal those of ______typeParameters.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Config.EmailInboxMapping>>> global::TalraLio.Rest.Client.Tasks.IConfigServiceV1.GetEmailInboxes(global::TalraLio.Rest.Client.Tasks.Queries.PagedQueryParameters pagedQueryParameters,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { pagedQueryParameters, cancellationToken };
                // Builds and sends the request exactly as the public version does. If one copy is
                // edited, the other must change with it, or calls through the class type and
                // through the interface will behave differently.
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Config.EmailInboxMapping>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetEmailInboxes", ______typeParameters2, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound copy of GetIntegrations, paired with ______typeParameters3, which
            /// holds the same two types as ______typeParameters0.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Config.Integration>>> global::TalraLio.Rest.Client.Tasks.IConfigServiceV1.GetIntegrations(global::TalraLio.Rest.Client.Tasks.Queries.PagedQueryParameters pagedQueryParameters,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { pagedQueryParameters, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Config.Integration>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetIntegrations", ______typeParameters3, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound copy of GetAudioSettings, paired with ______typeParameters4, which
            /// holds only CancellationToken.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Config.AudioSettingResponse>> global::TalraLio.Rest.Client.Tasks.IConfigServiceV1.GetAudioSettings(global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Config.AudioSettingResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetAudioSettings", ______typeParameters4, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Static and readonly, so each array is created once for the class and reused by every
            /// call. Each array is referenced by exactly one method above, even where the contents
            /// repeat, and its entries must follow that method's parameter order.
            /// </summary>
            private static readonly Type[] ______typeParameters = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.PagedQueryParameters), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters0 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.PagedQueryParameters), typeof(CancellationToken) };
            /// <summary>
            /// Matches GetAudioSettings, whose only parameter is the token; an empty array would
            /// describe a different, parameterless signature.
            /// </summary>
            private static readonly Type[] ______typeParameters1 = new Type[] { typeof(CancellationToken) };
            /// <summary>
            /// ______typeParameters2 to ______typeParameters4 repeat the first three arrays for the
            /// explicit implementations, in the same order: GetEmailInboxes, GetIntegrations,
            /// GetAudioSettings.
            /// </summary>
            private static readonly Type[] ______typeParameters2 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.PagedQueryParameters), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters3 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.PagedQueryParameters), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters4 = new Type[] { typeof(CancellationToken) };
        }

        /// <summary>
        /// Serves the form interface with a single operation, GetForm, in its public and explicit
        /// forms; both identifiers it takes are optional Guids.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::TalraLio.Rest.Client.TasksRefitInternalGenerated.Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class TalraLioRestClientTasksIFormServiceV1 : global::TalraLio.Rest.Client.Tasks.IFormServiceV1, global::TalraLio.Rest.Client.Common.Contracts.IApiContract
        {
            /// <summary>
            /// Same role as in the other service classes: the single source of the request
            /// delegates this class invokes.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// Shared by both GetForm paths, so a request made through the class type and one made
            /// through the interface go out on the same client.
            /// </summary>
            public HttpClient Client { get; }

            /// <summary>
            /// Accepts the pair as given; nothing here stops two instances from sharing one
            /// HttpClient, since the client is only held, never created or disposed by this class.
            /// </summary>
            public TalraLioRestClientTasksIFormServiceV1(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Both ids are Guid?, so either may be null. A null id goes into the argument array as
            /// a null reference, while a set one is boxed as a plain Guid, because boxing a
            /// Nullable with a value boxes only the underlying struct.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Form.Form>> GetForm(global::System.Nullable<System.Guid> id,global::System.Nullable<System.Guid> instanceId,global::System.Threading.CancellationToken cancellationToken)
            {
                // Worked case: GetForm(null, g, ct) yields { null, (object)g, (object)ct }: three
                // slots matching the three types {Guid?, Guid?, CancellationToken}. How the
                // builder treats the null slot follows from the interface method's declaration,
                // not from anything here.
                var arguments = new object[] { id, instanceId, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Form.Form>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetForm", ______typeParameters, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// The path taken when GetForm is called through IFormServiceV1; it uses
            /// ______typeParameters0 instead of ______typeParameters.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Form.Form>> global::TalraLio.Rest.Client.Tasks.IFormServiceV1.GetForm(global::System.Nullable<System.Guid> id,global::System.Nullable<System.Guid> instanceId,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, instanceId, cancellationToken };
                // The awaited Task wraps one Form; a response the builder's delegate cannot shape
                // as that type would fail inside the delegate, not in this cast.
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Form.Form>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetForm", ______typeParameters0, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// typeof(Guid?) is typeof(Nullable&lt;Guid&gt;); writing typeof(Guid) here would
            /// describe a different parameter list from GetForm's and break the lookup by types.
            /// </summary>
            private static readonly Type[] ______typeParameters = new Type[] { typeof(Guid?), typeof(Guid?), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters0 = new Type[] { typeof(Guid?), typeof(Guid?), typeof(CancellationToken) };
        }

        /// <summary>
        /// Serves form templates with five operations: fetch one, list, create, update and delete,
        /// each written twice. Delete returns the non-generic IApiResponse, so no typed response
        /// body is declared for it.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::TalraLio.Rest.Client.TasksRefitInternalGenerated.Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class TalraLioRestClientTasksIFormTemplateServiceV1 : global::TalraLio.Rest.Client.Tasks.IFormTemplateServiceV1, global::TalraLio.Rest.Client.Common.Contracts.IApiContract
        {
            /// <summary>
            /// Readonly reference held for the lifetime of the instance; the nine methods below all
            /// call BuildRestResultFuncForMethod on it each time they run.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// The same client is handed to every delegate invocation in this class, which is how
            /// all five operations share one connection setup.
            /// </summary>
            public HttpClient Client { get; }

            /// <summary>
            /// Plain assignment of the two dependencies; any validation of the client's
            /// configuration is left to the requests themselves.
            /// </summary>
            public TalraLioRestClientTasksIFormTemplateServiceV1(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Takes a non-nullable Guid, so the id is always boxed as a value and is never null;
            /// ______typeParameters is {Guid, CancellationToken}.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>> GetFormTemplate(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                // Two slots: the boxed Guid at index 0 and the boxed token at index 1.
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetFormTemplate", ______typeParameters, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Three parameters: the query object, a language string and the token. acceptLanguage
            /// may be null, and the array stores it as a null reference with no check here.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateReference>>> GetFormTemplates(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters query,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                // Position 1 holds the string; swapping query and acceptLanguage here would hand
                // the delegate values whose types do not match ______typeParameters0 at those
                // indices.
                var arguments = new object[] { query, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateReference>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetFormTemplates", ______typeParameters0, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Sends a FormTemplateRequest and expects a FormTemplate back; the request object goes
            /// into the array as a reference, and no validation of its contents happens in this
            /// method.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>> CreateFormTemplate(global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateRequest formTemplate,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { formTemplate, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("CreateFormTemplate", ______typeParameters1, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Four arguments in the order id, body, eTag, token; ______typeParameters2 is {Guid,
            /// FormTemplateRequest, string, CancellationToken}, and the argument array must keep
            /// that same order.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>> UpdateFormTemplate(System.Guid id,global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateRequest formTemplate,string eTag,global::System.Threading.CancellationToken cancellationToken)
            {
                // eTag is a plain string at index 2 and may be null; this method passes it through
                // without looking at it.
                var arguments = new object[] { id, formTemplate, eTag, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("UpdateFormTemplate", ______typeParameters2, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Returns Task&lt;IApiResponse&gt; without a type argument, so the cast on the next
            /// line is to the non-generic task type, and the caller gets the response wrapper with
            /// no typed content.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse> DeleteFormTemplate(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                // ______typeParameters3 belongs to this delete; it has the same contents as
                // ______typeParameters for GetFormTemplate, so the name string alone separates the
                // two lookups.
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("DeleteFormTemplate", ______typeParameters3, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Explicit GetFormTemplate uses ______typeParameters4, with the same contents as
            /// ______typeParameters. The explicit arrays run from 4 to 8 because the five public
            /// methods take the unsuffixed array and 0 through 3.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>> global::TalraLio.Rest.Client.Tasks.IFormTemplateServiceV1.GetFormTemplate(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetFormTemplate", ______typeParameters4, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetFormTemplates, paired with ______typeParameters5; the argument
            /// order query, acceptLanguage, token must stay the same as in the public version.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateReference>>> global::TalraLio.Rest.Client.Tasks.IFormTemplateServiceV1.GetFormTemplates(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters query,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { query, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateReference>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetFormTemplates", ______typeParameters5, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound CreateFormTemplate, paired with ______typeParameters6.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>> global::TalraLio.Rest.Client.Tasks.IFormTemplateServiceV1.CreateFormTemplate(global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateRequest formTemplate,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { formTemplate, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("CreateFormTemplate", ______typeParameters6, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound UpdateFormTemplate, paired with ______typeParameters7; the body
            /// still comes before the eTag string, as in the public method.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>> global::TalraLio.Rest.Client.Tasks.IFormTemplateServiceV1.UpdateFormTemplate(System.Guid id,global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateRequest formTemplate,string eTag,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, formTemplate, eTag, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("UpdateFormTemplate", ______typeParameters7, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound DeleteFormTemplate, paired with ______typeParameters8; like the
            /// public one, it awaits the non-generic Task&lt;IApiResponse&gt;.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Tasks.IFormTemplateServiceV1.DeleteFormTemplate(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("DeleteFormTemplate", ______typeParameters8, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// ______typeParameters and ______typeParameters0 to ______typeParameters3 serve the
            /// five public methods in declaration order, and ______typeParameters4 to
            /// ______typeParameters8 serve the explicit ones in the same order; equal contents at
            /// different positions are expected.
            /// </summary>
            private static readonly Type[] ______typeParameters = new Type[] { typeof(Guid), typeof(CancellationToken) };
            /// <summary>
            /// acceptLanguage is typed string; the lookup uses the declared parameter types, not
            /// runtime values, so typeof(string) still applies when the value passed is null.
            /// </summary>
            private static readonly Type[] ______typeParameters0 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters1 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateRequest), typeof(CancellationToken) };
            /// <summary>
            /// Four entries for UpdateFormTemplate: Guid, request body, the eTag string, then the
            /// token.
            /// </summary>
            private static readonly Type[] ______typeParameters2 = new Type[] { typeof(Guid), typeof(global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateRequest), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters3 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters4 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters5 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters6 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateRequest), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters7 = new Type[] { typeof(Guid), typeof(global::TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplateRequest), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters8 = new Type[] { typeof(Guid), typeof(CancellationToken) };
        }

        /// <summary>
        /// Serves priorities: a filtered list and a single lookup by Guid, each in public and
        /// explicit form.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::TalraLio.Rest.Client.TasksRefitInternalGenerated.Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class TalraLioRestClientTasksIPriorityServiceV1 : global::TalraLio.Rest.Client.Tasks.IPriorityServiceV1, global::TalraLio.Rest.Client.Common.Contracts.IApiContract
        {
            /// <summary>
            /// Kept for the whole lifetime of the instance and consulted anew on every one of the
            /// four calls below.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;

            public HttpClient Client { get; }

            /// <summary>
            /// Neither dependency is copied or wrapped; the instance keeps exactly the references
            /// it was given.
            /// </summary>
            public TalraLioRestClientTasksIPriorityServiceV1(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// List call taking FilteredQueryParameters, a language string and the token; the
            /// result is a collection of Priority.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Priority.Priority>>> GetPriorities(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                // Three slots in declaration order; a null acceptLanguage is stored as a null
                // reference at index 1.
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Priority.Priority>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetPriorities", ______typeParameters, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Single lookup by Guid, paired with ______typeParameters0 {Guid, CancellationToken}.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Priority.Priority>> GetPriority(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Priority.Priority>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetPriority", ______typeParameters0, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// The path used through IPriorityServiceV1 for the list, paired with
            /// ______typeParameters1.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Priority.Priority>>> global::TalraLio.Rest.Client.Tasks.IPriorityServiceV1.GetPriorities(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Priority.Priority>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetPriorities", ______typeParameters1, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// The path used through IPriorityServiceV1 for the single lookup, paired with
            /// ______typeParameters2.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Priority.Priority>> global::TalraLio.Rest.Client.Tasks.IPriorityServiceV1.GetPriority(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Priority.Priority>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetPriority", ______typeParameters2, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The first two arrays serve the public methods and the last two the explicit ones;
            /// ______typeParameters1 equals ______typeParameters, and ______typeParameters2 equals
            /// ______typeParameters0.
            /// </summary>
            private static readonly Type[] ______typeParameters = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters0 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters1 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters2 = new Type[] { typeof(Guid), typeof(CancellationToken) };
        }

        /// <summary>
        /// Serves clients and matters. Unlike most services here, its ids are strings rather than
        /// Guids, so they can be null and go into the argument arrays as references.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::TalraLio.Rest.Client.TasksRefitInternalGenerated.Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class TalraLioRestClientTasksIProfilingServiceV1 : global::TalraLio.Rest.Client.Tasks.IProfilingServiceV1, global::TalraLio.Rest.Client.Common.Contracts.IApiContract
        {
            /// <summary>
            /// The same builder serves all eight methods of this class.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;

            public HttpClient Client { get; }

            /// <summary>
            /// Assigns the client and builder; the instance holds no other state, so the methods do
            /// not depend on each other or on call order.
            /// </summary>
            public TalraLioRestClientTasksIProfilingServiceV1(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// The id is a string, so ______typeParameters is {string, CancellationToken}; a null
            /// id is passed through unchanged.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Profile.Client>> GetClient(string id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Profile.Client>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetClient", ______typeParameters, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Two strings in a row, clientId then matterId. Since both have the same type, the
            /// Type array cannot catch them being swapped, and their order in the argument array is
            /// the only guard.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Profile.Matter>> GetMatter(string clientId,string matterId,global::System.Threading.CancellationToken cancellationToken)
            {
                // Worked case: GetMatter("c1", "m1", ct) gives { "c1", "m1", ct }; passing them as
                // { "m1", "c1", ct } would still match {string, string, CancellationToken} and
                // send the values in each other's place.
                var arguments = new object[] { clientId, matterId, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Profile.Matter>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetMatter", ______typeParameters0, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Filtered list of clients, with the same parameter types as the other list calls:
            /// query, language string, token.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Profile.Client>>> GetClients(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters query,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { query, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Profile.Client>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetClients", ______typeParameters1, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Four parameters including two strings, clientId first and acceptLanguage third; as
            /// with GetMatter, a swap between those two would pass the type lookup unnoticed.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Profile.Matter>>> GetMatters(string clientId,global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters query,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                // Index order clientId, query, acceptLanguage, token, matching
                // ______typeParameters2 {string, FilteredQueryParameters, string,
                // CancellationToken}.
                var arguments = new object[] { clientId, query, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Profile.Matter>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetMatters", ______typeParameters2, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetClient, paired with ______typeParameters3.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Profile.Client>> global::TalraLio.Rest.Client.Tasks.IProfilingServiceV1.GetClient(string id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Profile.Client>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetClient", ______typeParameters3, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetMatter, paired with ______typeParameters4; the
            /// clientId-before-matterId order must match the public copy.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Profile.Matter>> global::TalraLio.Rest.Client.Tasks.IProfilingServiceV1.GetMatter(string clientId,string matterId,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { clientId, matterId, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Profile.Matter>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetMatter", ______typeParameters4, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetClients, paired with ______typeParameters5.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Profile.Client>>> global::TalraLio.Rest.Client.Tasks.IProfilingServiceV1.GetClients(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters query,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { query, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Profile.Client>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetClients", ______typeParameters5, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetMatters, paired with ______typeParameters6.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Profile.Matter>>> global::TalraLio.Rest.Client.Tasks.IProfilingServiceV1.GetMatters(string clientId,global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters query,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { clientId, query, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Profile.Matter>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetMatters", ______typeParameters6, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// ______typeParameters to ______typeParameters2 serve the four public methods and
            /// ______typeParameters3 to ______typeParameters6 the explicit ones, each explicit
            /// array three positions after its public partner in suffix terms.
            /// </summary>
            private static readonly Type[] ______typeParameters = new Type[] { typeof(string), typeof(CancellationToken) };
            /// <summary>
            /// The two string entries stand for clientId and matterId, in that order.
            /// </summary>
            private static readonly Type[] ______typeParameters0 = new Type[] { typeof(string), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters1 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            /// <summary>
            /// The leading string is clientId and the second string, after the query type, is
            /// acceptLanguage.
            /// </summary>
            private static readonly Type[] ______typeParameters2 = new Type[] { typeof(string), typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters3 = new Type[] { typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters4 = new Type[] { typeof(string), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters5 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters6 = new Type[] { typeof(string), typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
        }

        /// <summary>
        /// Serves one call, ExtendSession, which takes a connection id string and returns the
        /// non-generic IApiResponse, so only the response wrapper with no typed content comes back.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::TalraLio.Rest.Client.TasksRefitInternalGenerated.Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class TalraLioRestClientTasksISyncServiceV1 : global::TalraLio.Rest.Client.Tasks.ISyncServiceV1, global::TalraLio.Rest.Client.Common.Contracts.IApiContract
        {
            /// <summary>
            /// The only dependency besides the client; both ExtendSession paths use it.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;

            public HttpClient Client { get; }

            /// <summary>
            /// Holds the pair as given; like the other classes here, it builds nothing until a
            /// method is called.
            /// </summary>
            public TalraLioRestClientTasksISyncServiceV1(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// connectionId may be null and is stored as a null reference at index 0;
            /// ______typeParameters is {string, CancellationToken}.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse> ExtendSession(string connectionId,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { connectionId, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("ExtendSession", ______typeParameters, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound ExtendSession, the path taken through ISyncServiceV1, paired with
            /// ______typeParameters0.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Tasks.ISyncServiceV1.ExtendSession(string connectionId,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { connectionId, cancellationToken };
                // Cast to the non-generic Task<IApiResponse>; a delegate that produced a typed
                // response task would not pass this cast.
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("ExtendSession", ______typeParameters0, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Two identical arrays, one per ExtendSession path.
            /// </summary>
            private static readonly Type[] ______typeParameters = new Type[] { typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters0 = new Type[] { typeof(string), typeof(CancellationToken) };
        }

        /// <summary>
        /// Serves tasks with thirteen operations, each written twice, so it holds twenty-six Type
        /// arrays: ______typeParameters and ______typeParameters0 to ______typeParameters11 for the
        /// public methods, and ______typeParameters12 to ______typeParameters24 for the explicit
        /// ones.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::TalraLio.Rest.Client.TasksRefitInternalGenerated.Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class TalraLioRestClientTasksITaskServiceV1 : global::TalraLio.Rest.Client.Tasks.ITaskServiceV1, global::TalraLio.Rest.Client.Common.Contracts.IApiContract
        {
            /// <summary>
            /// Consulted on each of the twenty-six methods below; no delegate is stored in this
            /// class between calls.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;

            public HttpClient Client { get; }

            /// <summary>
            /// Plain assignment; the instance holds no lock, counter or cache of its own, so
            /// concurrent calls share only the two references set here.
            /// </summary>
            public TalraLioRestClientTasksITaskServiceV1(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Sends a TaskCreateRequest and expects a TaskResponse; the request goes into the
            /// array as a reference with no checks in this method.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> CreateTask(global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskCreateRequest task,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { task, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("CreateTask", ______typeParameters, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Filtered list of task references; acceptLanguage at index 1 may be null.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskReferenceResponse>>> GetTasks(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskReferenceResponse>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetTasks", ______typeParameters0, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Single task by Guid, paired with ______typeParameters1.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> GetTask(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetTask", ______typeParameters1, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Takes an id and a locale string; the locale is stored at index 1 and is not checked
            /// here.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> Preview(System.Guid id,string locale,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, locale, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("Preview", ______typeParameters2, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// The widest signature here: id, a JsonPatchDocument of TaskUpdateRequest, eTag, an
            /// optional workflowStepOptionId and the token. The patch type comes from the
            /// Microsoft.AspNetCore.JsonPatch library, and its closed generic type must appear in
            /// the Type array exactly as declared.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse> UpdateTask(System.Guid id,Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskUpdateRequest> patch,string eTag,System.Nullable<System.Guid> workflowStepOptionId,global::System.Threading.CancellationToken cancellationToken)
            {
                // Worked case: UpdateTask(id, patch, "abc", null, ct) gives five slots with index
                // 3 null because no option id was set; a set option id is boxed as a Guid, while
                // the Type array still lists Guid? at that index.
                var arguments = new object[] { id, patch, eTag, workflowStepOptionId, cancellationToken };
                // Returns the non-generic IApiResponse, so an update yields no typed TaskResponse.
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("UpdateTask", ______typeParameters3, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// method is a string passed through as-is at index 1; nothing here checks its value.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse> VerifyTaskAccess(System.Guid id,string method,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, method, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("VerifyTaskAccess", ______typeParameters4, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Lock and Unlock share the signature {Guid, CancellationToken} and the response type
            /// TaskResponse, so only the name string tells them apart. A copied name would send the
            /// other operation without any cast failing.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> Lock(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("Lock", ______typeParameters5, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Same shape as Lock, paired with ______typeParameters6; see the note on Lock about
            /// the name string.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> Unlock(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("Unlock", ______typeParameters6, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Two Guids in a row, id then optionId; as with the two strings in GetMatter, a swap
            /// would pass the type lookup unnoticed.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> TransitionStep(System.Guid id,System.Guid optionId,string taskEtag,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, optionId, taskEtag, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("TransitionStep", ______typeParameters7, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Order here is id, eTag, body, unlike UpdateTask and Merge, where the body comes
            /// before the eTag; the argument array and ______typeParameters8 both follow this
            /// method's own order.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskSplitResponse>> Split(System.Guid id,string eTag,global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskSplitRequest taskSplit,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, eTag, taskSplit, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskSplitResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("Split", ______typeParameters8, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Takes only an id and an eTag and returns the non-generic IApiResponse.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse> CancelSplit(System.Guid id,string eTag,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, eTag, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("CancelSplit", ______typeParameters9, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Sends a TaskCopyToDestinationRequest for the given id; the response carries no typed
            /// content.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse> CopyToDestination(System.Guid id,global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskCopyToDestinationRequest copyToDestinationRequest,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, copyToDestinationRequest, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("CopyToDestination", ______typeParameters10, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// id, merge request, eTag, token, in that order; the result is the TaskResponse
            /// wrapper.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> Merge(System.Guid id,global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskMergeRequest taskMergeRequest,string eTag,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, taskMergeRequest, eTag, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("Merge", ______typeParameters11, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound CreateTask, paired with ______typeParameters12. Each explicit array
            /// suffix is thirteen above its public partner's, with the unsuffixed array counting as
            /// zero.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.CreateTask(global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskCreateRequest task,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { task, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("CreateTask", ______typeParameters12, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetTasks, paired with ______typeParameters13 (0 + 13).
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskReferenceResponse>>> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.GetTasks(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskReferenceResponse>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetTasks", ______typeParameters13, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetTask, paired with ______typeParameters14 (1 + 13).
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.GetTask(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetTask", ______typeParameters14, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound Preview, paired with ______typeParameters15 (2 + 13).
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.Preview(System.Guid id,string locale,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, locale, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("Preview", ______typeParameters15, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound UpdateTask, paired with ______typeParameters16; the nullable option
            /// id stays at index 3 as in the public copy.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.UpdateTask(System.Guid id,Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskUpdateRequest> patch,string eTag,System.Nullable<System.Guid> workflowStepOptionId,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, patch, eTag, workflowStepOptionId, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("UpdateTask", ______typeParameters16, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound VerifyTaskAccess, paired with ______typeParameters17.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.VerifyTaskAccess(System.Guid id,string method,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, method, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("VerifyTaskAccess", ______typeParameters17, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound Lock, paired with ______typeParameters18 (5 + 13).
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.Lock(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("Lock", ______typeParameters18, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound Unlock, paired with ______typeParameters19 (6 + 13).
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.Unlock(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("Unlock", ______typeParameters19, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound TransitionStep, paired with ______typeParameters20; id must still
            /// precede optionId.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.TransitionStep(System.Guid id,System.Guid optionId,string taskEtag,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, optionId, taskEtag, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("TransitionStep", ______typeParameters20, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound Split, paired with ______typeParameters21; the eTag still comes
            /// before the body here.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskSplitResponse>> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.Split(System.Guid id,string eTag,global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskSplitRequest taskSplit,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, eTag, taskSplit, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskSplitResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("Split", ______typeParameters21, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound CancelSplit, paired with ______typeParameters22.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.CancelSplit(System.Guid id,string eTag,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, eTag, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("CancelSplit", ______typeParameters22, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound CopyToDestination, paired with ______typeParameters23.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.CopyToDestination(System.Guid id,global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskCopyToDestinationRequest copyToDestinationRequest,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, copyToDestinationRequest, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("CopyToDestination", ______typeParameters23, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound Merge, paired with ______typeParameters24 (11 + 13), the last array
            /// in this class.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>> global::TalraLio.Rest.Client.Tasks.ITaskServiceV1.Merge(System.Guid id,global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskMergeRequest taskMergeRequest,string eTag,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, taskMergeRequest, eTag, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("Merge", ______typeParameters24, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Public arrays come first in declaration order. Worked pairing: ______typeParameters5
            /// for public Lock matches ______typeParameters18 for explicit Lock, since 5 + 13 = 18.
            /// </summary>
            private static readonly Type[] ______typeParameters = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskCreateRequest), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters0 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters1 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters2 = new Type[] { typeof(Guid), typeof(string), typeof(CancellationToken) };
            /// <summary>
            /// typeof(Guid?) at index 3 matches workflowStepOptionId; the patch type at index 1 is
            /// the full closed generic.
            /// </summary>
            private static readonly Type[] ______typeParameters3 = new Type[] { typeof(Guid), typeof(Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskUpdateRequest>), typeof(string), typeof(Guid?), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters4 = new Type[] { typeof(Guid), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters5 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters6 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            /// <summary>
            /// Two Guid entries for TransitionStep, id then optionId, followed by the eTag string.
            /// </summary>
            private static readonly Type[] ______typeParameters7 = new Type[] { typeof(Guid), typeof(Guid), typeof(string), typeof(CancellationToken) };
            /// <summary>
            /// Split's own order: Guid, string, body, token.
            /// </summary>
            private static readonly Type[] ______typeParameters8 = new Type[] { typeof(Guid), typeof(string), typeof(global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskSplitRequest), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters9 = new Type[] { typeof(Guid), typeof(string), typeof(CancellationToken) };
            /// <summary>
            /// CopyToDestination takes no eTag, so its array has three entries.
            /// </summary>
            private static readonly Type[] ______typeParameters10 = new Type[] { typeof(Guid), typeof(global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskCopyToDestinationRequest), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters11 = new Type[] { typeof(Guid), typeof(global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskMergeRequest), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters12 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskCreateRequest), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters13 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters14 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters15 = new Type[] { typeof(Guid), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters16 = new Type[] { typeof(Guid), typeof(Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskUpdateRequest>), typeof(string), typeof(Guid?), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters17 = new Type[] { typeof(Guid), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters18 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters19 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters20 = new Type[] { typeof(Guid), typeof(Guid), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters21 = new Type[] { typeof(Guid), typeof(string), typeof(global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskSplitRequest), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters22 = new Type[] { typeof(Guid), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters23 = new Type[] { typeof(Guid), typeof(global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskCopyToDestinationRequest), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters24 = new Type[] { typeof(Guid), typeof(global::TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskMergeRequest), typeof(string), typeof(CancellationToken) };
        }

        /// <summary>
        /// Serves workflows: a filtered list and a single lookup by Guid, each in public and
        /// explicit form.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::TalraLio.Rest.Client.TasksRefitInternalGenerated.Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class TalraLioRestClientTasksIWorkflowServiceV1 : global::TalraLio.Rest.Client.Tasks.IWorkflowServiceV1, global::TalraLio.Rest.Client.Common.Contracts.IApiContract
        {
            /// <summary>
            /// Shared by the four methods below.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;

            public HttpClient Client { get; }

            /// <summary>
            /// Stores the pair; nothing else is set up here.
            /// </summary>
            public TalraLioRestClientTasksIWorkflowServiceV1(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// List call with FilteredQueryParameters, a language string and the token, returning a
            /// collection of Workflow.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow>>> GetWorkflows(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetWorkflows", ______typeParameters, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Single workflow by Guid, paired with ______typeParameters0.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow>> GetWorkflow(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetWorkflow", ______typeParameters0, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetWorkflows, paired with ______typeParameters1.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow>>> global::TalraLio.Rest.Client.Tasks.IWorkflowServiceV1.GetWorkflows(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetWorkflows", ______typeParameters1, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetWorkflow, paired with ______typeParameters2.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow>> global::TalraLio.Rest.Client.Tasks.IWorkflowServiceV1.GetWorkflow(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetWorkflow", ______typeParameters2, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The first two arrays serve the public methods and the last two the explicit ones,
            /// each equal in content to its public partner.
            /// </summary>
            private static readonly Type[] ______typeParameters = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters0 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters1 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters2 = new Type[] { typeof(Guid), typeof(CancellationToken) };
        }

        /// <summary>
        /// Serves work types with seven operations, each written twice: list, single lookup,
        /// favourite, suggested and recent lists, plus setting and clearing a favourite. The public
        /// methods use ______typeParameters and ______typeParameters0 to ______typeParameters5, and
        /// the explicit ones use ______typeParameters6 to ______typeParameters12.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::TalraLio.Rest.Client.TasksRefitInternalGenerated.Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class TalraLioRestClientTasksIWorkTypeServiceV1 : global::TalraLio.Rest.Client.Tasks.IWorkTypeServiceV1, global::TalraLio.Rest.Client.Common.Contracts.IApiContract
        {
            /// <summary>
            /// One builder for all fourteen methods here.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;

            public HttpClient Client { get; }

            /// <summary>
            /// Keeps the client and builder as given; no method depends on another having been
            /// called first.
            /// </summary>
            public TalraLioRestClientTasksIWorkTypeServiceV1(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Plain filtered list of work types.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>> GetWorkTypes(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetWorkTypes", ______typeParameters, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Single work type by Guid, paired with ______typeParameters0.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>> GetWorkType(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetWorkType", ______typeParameters0, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Same parameter types and return type as GetWorkTypes, so only the name string
            /// separates the two; a copied name would return the other list without any cast
            /// failing.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>> GetFavouriteWorkTypes(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetFavouriteWorkTypes", ______typeParameters1, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// The one list call here with a different query type,
            /// PagedUserAndTaskIdQueryParameters, which ______typeParameters2 must name at index 0.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>> GetSuggestedWorkTypes(global::TalraLio.Rest.Client.Tasks.Queries.PagedUserAndTaskIdQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetSuggestedWorkTypes", ______typeParameters2, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Same shape as GetWorkTypes and GetFavouriteWorkTypes; the name is the only
            /// distinguishing input to the lookup.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>> GetRecentWorkTypes(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetRecentWorkTypes", ______typeParameters3, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Takes an id and a WorktypeFavouriteRequest and returns the non-generic IApiResponse.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse> SetFavouriteWorktype(System.Guid id,global::TalraLio.Rest.Client.Tasks.Queries.WorktypeFavouriteRequest request,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, request, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("SetFavouriteWorktype", ______typeParameters4, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Same signature and return type as SetFavouriteWorktype; as with Lock and Unlock, the
            /// name string alone decides which operation is sent.
            /// </summary>
            public async System.Threading.Tasks.Task<global::Refit.IApiResponse> UnfavouriteWorktype(System.Guid id,global::TalraLio.Rest.Client.Tasks.Queries.WorktypeFavouriteRequest request,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, request, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("UnfavouriteWorktype", ______typeParameters5, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetWorkTypes, paired with ______typeParameters6. Each explicit
            /// suffix is seven above its public partner's, with the unsuffixed array counting as
            /// zero.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>> global::TalraLio.Rest.Client.Tasks.IWorkTypeServiceV1.GetWorkTypes(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetWorkTypes", ______typeParameters6, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetWorkType, paired with ______typeParameters7 (0 + 7).
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>> global::TalraLio.Rest.Client.Tasks.IWorkTypeServiceV1.GetWorkType(System.Guid id,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetWorkType", ______typeParameters7, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetFavouriteWorkTypes, paired with ______typeParameters8 (1 + 7).
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>> global::TalraLio.Rest.Client.Tasks.IWorkTypeServiceV1.GetFavouriteWorkTypes(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetFavouriteWorkTypes", ______typeParameters8, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetSuggestedWorkTypes, paired with ______typeParameters9, which also
            /// names PagedUserAndTaskIdQueryParameters.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>> global::TalraLio.Rest.Client.Tasks.IWorkTypeServiceV1.GetSuggestedWorkTypes(global::TalraLio.Rest.Client.Tasks.Queries.PagedUserAndTaskIdQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetSuggestedWorkTypes", ______typeParameters9, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound GetRecentWorkTypes, paired with ______typeParameters10.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>> global::TalraLio.Rest.Client.Tasks.IWorkTypeServiceV1.GetRecentWorkTypes(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters queryParameters,string acceptLanguage,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { queryParameters, acceptLanguage, cancellationToken };
                return await ((Task<global::Refit.IApiResponse<global::System.Collections.Generic.ICollection<global::TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType>>>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("GetRecentWorkTypes", ______typeParameters10, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound SetFavouriteWorktype, paired with ______typeParameters11.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Tasks.IWorkTypeServiceV1.SetFavouriteWorktype(System.Guid id,global::TalraLio.Rest.Client.Tasks.Queries.WorktypeFavouriteRequest request,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, request, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("SetFavouriteWorktype", ______typeParameters11, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Interface-bound UnfavouriteWorktype, paired with ______typeParameters12, the last
            /// array in this class.
            /// </summary>
            async System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Tasks.IWorkTypeServiceV1.UnfavouriteWorktype(System.Guid id,global::TalraLio.Rest.Client.Tasks.Queries.WorktypeFavouriteRequest request,global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { id, request, cancellationToken };
                return await ((Task<global::Refit.IApiResponse>)((Func<HttpClient, object[], object>)requestBuilder.BuildRestResultFuncForMethod("UnfavouriteWorktype", ______typeParameters12, null)).Invoke(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Public arrays come first in declaration order, then the explicit ones in the same
            /// order; the contents of each array equal those of its partner seven suffixes further
            /// on.
            /// </summary>
            private static readonly Type[] ______typeParameters = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters0 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters1 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            /// <summary>
            /// The only arrays here that name PagedUserAndTaskIdQueryParameters are this one and
            /// ______typeParameters9.
            /// </summary>
            private static readonly Type[] ______typeParameters2 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.PagedUserAndTaskIdQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters3 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            /// <summary>
            /// Guid, request, token for SetFavouriteWorktype; ______typeParameters5 holds the same
            /// list for UnfavouriteWorktype.
            /// </summary>
            private static readonly Type[] ______typeParameters4 = new Type[] { typeof(Guid), typeof(global::TalraLio.Rest.Client.Tasks.Queries.WorktypeFavouriteRequest), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters5 = new Type[] { typeof(Guid), typeof(global::TalraLio.Rest.Client.Tasks.Queries.WorktypeFavouriteRequest), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters6 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters7 = new Type[] { typeof(Guid), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters8 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters9 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.PagedUserAndTaskIdQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters10 = new Type[] { typeof(global::TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters), typeof(string), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters11 = new Type[] { typeof(Guid), typeof(global::TalraLio.Rest.Client.Tasks.Queries.WorktypeFavouriteRequest), typeof(CancellationToken) };
            private static readonly Type[] ______typeParameters12 = new Type[] { typeof(Guid), typeof(global::TalraLio.Rest.Client.Tasks.Queries.WorktypeFavouriteRequest), typeof(CancellationToken) };
        }
    }
}
