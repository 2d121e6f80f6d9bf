/*
 * Implements IFileServiceV1 as an HTTP client on top of Refit. Every operation packs its arguments
 * into an object array, asks the shared Refit request builder for a delegate matching the
 * interface method by name and parameter types, runs that delegate with the shared HttpClient, and
 * awaits the returned task after casting it to the declared result type. The static Type arrays
 * supply those parameter lists, and they are what separate the two GetMetadata forms and the two
 * StartUpload forms. The client and builder come in through the constructor and are the only
 * state; each operation appears twice, once as a public method and once as an explicit
 * IFileServiceV1 implementation with the same body.
 */
using Refit;

namespace Refit.Implementation {
	using global::System;
	using global::System.Net.Http;
	using global::System.Reflection;
	using global::System.Linq;
	using global::System.Text;
	using global::System.Threading.Tasks;
	using global::System.Collections.Generic;
	using global::System.Runtime.CompilerServices;
	using global::Microsoft.AspNetCore.JsonPatch;

	/// <summary>
	/// Excludes the container from code coverage, makes the debugger step over it as non-user code,
	/// and hides it from editor completion lists, so the client type stays out of tooling aimed at
	/// hand-written code.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::TalraLio.Rest.Client.FilesRefitInternalGenerated.Preserve]
	[global::System.Reflection.Obfuscation(Exclude=true)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    static class Generated
    {
        /// <summary>
        /// An attribute applies only to the declaration it annotates, so the nested client class
        /// carries its own copies of the same tooling attributes rather than getting them from
        /// Generated.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::TalraLio.Rest.Client.FilesRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]

        class TalraLioRestClientFilesIFileServiceV1 : global::TalraLio.Rest.Client.Files.IFileServiceV1, global::TalraLio.Rest.Client.Common.Contracts.IApiContract
        {
            /// <summary>
            /// Parameter types for the public GetConfiguration. Each array in this class is passed
            /// with a method name to BuildRestResultFuncForMethod. Its types and their order must
            /// match the interface method's signature exactly, CancellationToken included, or the
            /// lookup will not find the method. The arrays are static readonly, so they are built
            /// once for the type and not on every call.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters = new global::System.Type []
            {
                typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Body model first, token last, matching CreateMetadata. A request type that merely
            /// converts to FileMetadataCreateRequest would not match, because the lookup compares
            /// the exact Type objects.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters0 = new global::System.Type []
            {
                typeof(global::TalraLio.Rest.Client.Files.Models.FileMetadataCreateRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// GetMetadata is overloaded, so the name alone cannot pick a method. This two-entry
            /// list selects the form that takes only an id.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters1 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Adding int between Guid and CancellationToken selects the GetMetadata overload that
            /// also takes a file version.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters2 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(int),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// The JsonPatchDocument entry is the closed generic over FileMetadataUpdateRequest. A
            /// patch document over any other model type is a different Type and would not match
            /// UpdateMetadata.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters3 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(int),typeof(global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Files.Models.FileMetadataUpdateRequest>),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Refit.StreamPart marks the file content parameter of UploadFile; it comes after the
            /// metadata model, in the same order as the method's parameters.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters4 = new global::System.Type []
            {
                typeof(global::TalraLio.Rest.Client.Files.Models.FileCreateRequest),typeof(global::Refit.StreamPart),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Same as the UploadFile list with the Guid of an existing file placed in front,
            /// matching UploadFileVersion.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters5 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::TalraLio.Rest.Client.Files.Models.FileCreateRequest),typeof(global::Refit.StreamPart),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Guid, int, token: this list has the same contents as the versioned GetMetadata list.
            /// That causes no clash because it is paired with the name DownloadFileVersion, and
            /// name plus list together identify a method.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters6 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(int),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Used with DownloadFile. It has the same contents as the next array, which is paired
            /// with DeleteFile.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters7 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Used with DeleteFile.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters8 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// First StartUpload overload: a request model and a token, with no file id.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters9 = new global::System.Type []
            {
                typeof(global::TalraLio.Rest.Client.Files.Models.StartUploadRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Second StartUpload overload. The leading Guid is the only difference from the
            /// previous array, and it decides which overload the builder resolves.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters10 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::TalraLio.Rest.Client.Files.Models.StartUploadRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// UploadChunk takes the upload id, the chunk content as a StreamPart, and a plain
            /// System.String range value, in that order.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters11 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::Refit.StreamPart),typeof(global::System.String),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Used with GetUploadStatus.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters12 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Used with CreateLink: body model then token.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters13 = new global::System.Type []
            {
                typeof(global::TalraLio.Rest.Client.Files.Models.LinkCreateRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Used with GetLink.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters14 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Used with UpdateLink. It carries a whole LinkUpdateRequest body, not a
            /// JsonPatchDocument, so it differs in shape from the metadata and ownership patch
            /// lists.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters15 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::TalraLio.Rest.Client.Files.Models.LinkUpdateRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Used with DeleteLink.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters16 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Used with SetOwnership: an OwnerCreateRequest body with no separate id.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters17 = new global::System.Type []
            {
                typeof(global::TalraLio.Rest.Client.Files.Models.OwnerCreateRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Used with PatchOwnership. A JsonPatchDocument over OwnerPatchRequest is the only
            /// data argument, with no id in front.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters18 = new global::System.Type []
            {
                typeof(global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Files.Models.OwnerPatchRequest>),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// From here on, arrays 19 to 38 serve the explicit interface implementations. Array 19
            /// has the same contents as the unnumbered array, and each array n from 20 upward has
            /// the same contents as array n − 20. A signature change therefore has to be made in
            /// both places.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters19 = new global::System.Type []
            {
                typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit CreateMetadata; same contents as ______typeParameters0.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters20 = new global::System.Type []
            {
                typeof(global::TalraLio.Rest.Client.Files.Models.FileMetadataCreateRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit GetMetadata without version; same contents as ______typeParameters1.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters21 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit GetMetadata with version; same contents as ______typeParameters2.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters22 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(int),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit UpdateMetadata; same contents as ______typeParameters3.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters23 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(int),typeof(global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Files.Models.FileMetadataUpdateRequest>),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit UploadFile; same contents as ______typeParameters4.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters24 = new global::System.Type []
            {
                typeof(global::TalraLio.Rest.Client.Files.Models.FileCreateRequest),typeof(global::Refit.StreamPart),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit UploadFileVersion; same contents as ______typeParameters5.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters25 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::TalraLio.Rest.Client.Files.Models.FileCreateRequest),typeof(global::Refit.StreamPart),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit DownloadFileVersion; same contents as ______typeParameters6.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters26 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(int),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit DownloadFile; same contents as ______typeParameters7.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters27 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit DeleteFile; same contents as ______typeParameters8.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters28 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit StartUpload without file id; same contents as ______typeParameters9.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters29 = new global::System.Type []
            {
                typeof(global::TalraLio.Rest.Client.Files.Models.StartUploadRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit StartUpload with file id; same contents as ______typeParameters10.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters30 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::TalraLio.Rest.Client.Files.Models.StartUploadRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit UploadChunk; same contents as ______typeParameters11.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters31 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::Refit.StreamPart),typeof(global::System.String),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit GetUploadStatus; same contents as ______typeParameters12.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters32 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit CreateLink; same contents as ______typeParameters13.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters33 = new global::System.Type []
            {
                typeof(global::TalraLio.Rest.Client.Files.Models.LinkCreateRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit GetLink; same contents as ______typeParameters14.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters34 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit UpdateLink; same contents as ______typeParameters15.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters35 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::TalraLio.Rest.Client.Files.Models.LinkUpdateRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit DeleteLink; same contents as ______typeParameters16.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters36 = new global::System.Type []
            {
                typeof(global::System.Guid),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit SetOwnership; same contents as ______typeParameters17.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters37 = new global::System.Type []
            {
                typeof(global::TalraLio.Rest.Client.Files.Models.OwnerCreateRequest),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Explicit PatchOwnership; same contents as ______typeParameters18.
            /// </summary>
            private static readonly global::System.Type[] ______typeParameters38 = new global::System.Type []
            {
                typeof(global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Files.Models.OwnerPatchRequest>),typeof(global::System.Threading.CancellationToken)
            };
            /// <summary>
            /// Turns a method name and parameter-type list into a delegate that builds and sends
            /// the HTTP request. Every operation calls it, so it must be set for the object to be
            /// usable.
            /// </summary>
            private readonly global::Refit.IRequestBuilder requestBuilder;
            /// <summary>
            /// Passed unchanged to every request delegate. Its base address, default headers and
            /// handlers shape each request, because this class adds nothing of its own.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }
            
            /// <summary>
            /// Stores both dependencies and performs no checks. A null request builder only shows
            /// up as a NullReferenceException on the first method call, not here.
            /// </summary>
            public TalraLioRestClientFilesIFileServiceV1(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
                    
            /// <summary>
            /// Public GetConfiguration. A call through an IFileServiceV1 reference goes to the
            /// explicit implementation further down instead. The CancellationToken is the only
            /// argument, and Refit uses it to cancel the send rather than putting it into the
            /// request.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileConfiguration>> GetConfiguration(global::System.Threading.CancellationToken cancellationToken)
            {
                // The values must be in the interface method's parameter order, because the
                // delegate reads them by position. Reordering them would feed values to the wrong
                // parameters.
                var ______arguments = new object[] { cancellationToken };
                // The builder is asked on every call; no delegate is cached in a field of this
                // class.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetConfiguration", ______typeParameters);
                // The delegate is typed to return object, so the cast must name exactly the Task
                // type the interface declares, or it throws InvalidCastException.
                // ConfigureAwait(false) lets the rest of the method run without returning to the
                // caller's synchronization context.
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileConfiguration>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Sends a FileMetadataCreateRequest and yields the created metadata. How the body is
            /// serialized depends on the Refit settings and the interface's attributes, neither of
            /// which this class touches.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>> CreateMetadata(global::TalraLio.Rest.Client.Files.Models.FileMetadataCreateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                // The same pack-then-resolve-then-await pattern repeats in every method below;
                // only the name, the argument list, the type array and the cast change.
                var ______arguments = new object[] { body, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CreateMetadata", ______typeParameters0);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Single-id GetMetadata. The Guid is boxed into the object array, and the delegate
            /// unboxes it according to the resolved parameter list.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>> GetMetadata(global::System.Guid id, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetMetadata", ______typeParameters1);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Example: GetMetadata(id, 2, ct) builds {id, 2, ct} and resolves with {Guid, int,
            /// CancellationToken}, which picks this overload over the one-id form even though both
            /// share the name.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>> GetMetadata(global::System.Guid id, int fileVersion, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, fileVersion, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetMetadata", ______typeParameters2);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Applies a JSON Patch document to one version of a file's metadata and returns the
            /// resulting metadata. The id, the version and the patch are forwarded in that order.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>> UpdateMetadata(global::System.Guid id, int fileVersion, global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Files.Models.FileMetadataUpdateRequest> patch, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, fileVersion, patch, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UpdateMetadata", ______typeParameters3);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Uploads a new file as metadata plus a StreamPart. The stream is read while the
            /// request is sent, so it has to stay open and readable until the returned task
            /// completes.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileUploadResponse>> UploadFile(global::TalraLio.Rest.Client.Files.Models.FileCreateRequest metadata, global::Refit.StreamPart content, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { metadata, content, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UploadFile", ______typeParameters4);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileUploadResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Like UploadFile, but with an existing file's id placed before the metadata. Argument
            /// order and ______typeParameters5 must agree on that leading Guid.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileUploadResponse>> UploadFileVersion(global::System.Guid id, global::TalraLio.Rest.Client.Files.Models.FileCreateRequest metadata, global::Refit.StreamPart content, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, metadata, content, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UploadFileVersion", ______typeParameters5);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileUploadResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Fetches one version of a file. The result is an IApiResponse over a Stream rather
            /// than a deserialized model; the response object is disposable, and disposing it
            /// releases the underlying HTTP response.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.IO.Stream>> DownloadFileVersion(global::System.Guid id, int fileVersion, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, fileVersion, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DownloadFileVersion", ______typeParameters6);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.IO.Stream>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Same as DownloadFileVersion without the version number. The caller still owns the
            /// returned response and its Stream.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.IO.Stream>> DownloadFile(global::System.Guid id, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DownloadFile", ______typeParameters7);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.IO.Stream>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Returns the non-generic IApiResponse, so no body is turned into a model. Success is
            /// read from the response's status and error properties.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> DeleteFile(global::System.Guid id, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteFile", ______typeParameters8);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// StartUpload with only a request model. The overload is picked by the two-entry type
            /// list, not by the name.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.StartUploadResponse>> StartUpload(global::TalraLio.Rest.Client.Files.Models.StartUploadRequest request, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { request, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("StartUpload", ______typeParameters9);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.StartUploadResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// StartUpload for an existing file. The fileId Guid comes first in both the argument
            /// array and ______typeParameters10, and that is what steers the builder to this
            /// overload.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.StartUploadResponse>> StartUpload(global::System.Guid fileId, global::TalraLio.Rest.Client.Files.Models.StartUploadRequest request, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { fileId, request, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("StartUpload", ______typeParameters10);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.StartUploadResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Sends one chunk of an upload. contentRange is neither parsed nor checked here;
            /// whatever string the caller builds for the chunk's byte span is passed to the
            /// delegate unchanged.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.UploadChunkResponse>> UploadChunk(global::System.Guid uploadId, global::Refit.StreamPart content, string contentRange, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { uploadId, content, contentRange, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UploadChunk", ______typeParameters11);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.UploadChunkResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Although this method is a status query, it returns the non-generic IApiResponse, so
            /// callers get status and headers but no typed body.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> GetUploadStatus(global::System.Guid uploadId, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { uploadId, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetUploadStatus", ______typeParameters12);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Creates a link from a LinkCreateRequest and returns the resulting Link model.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>> CreateLink(global::TalraLio.Rest.Client.Files.Models.LinkCreateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { body, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CreateLink", ______typeParameters13);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Reads one Link by id.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>> GetLink(global::System.Guid id, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetLink", ______typeParameters14);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Replaces link data with a full LinkUpdateRequest body instead of a patch document.
            /// The id precedes the body in both the argument array and the type list.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>> UpdateLink(global::System.Guid id, global::TalraLio.Rest.Client.Files.Models.LinkUpdateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, body, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UpdateLink", ______typeParameters15);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Deletes a link. It has the same argument shape as GetLink and DeleteFile; only the
            /// method name passed to the builder differs.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> DeleteLink(global::System.Guid id, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteLink", ______typeParameters16);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Sends an OwnerCreateRequest and returns an Owner model.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Owner>> SetOwnership(global::TalraLio.Rest.Client.Files.Models.OwnerCreateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { body, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("SetOwnership", ______typeParameters17);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Owner>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
                    
            /// <summary>
            /// Applies a JSON Patch document over OwnerPatchRequest. No id is passed, so whatever
            /// the patch targets is decided by the document and the interface's route, not by an
            /// argument here.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> PatchOwnership(global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Files.Models.OwnerPatchRequest> patch, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { patch, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("PatchOwnership", ______typeParameters18);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            /// <summary>
            /// Explicit implementation: a call through an IFileServiceV1 reference lands here, not
            /// on the public method above. Because this nested class is private, code outside
            /// Generated can only reach it through the interface. It uses ______typeParameters19,
            /// which has the same contents as ______typeParameters.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileConfiguration>> global::TalraLio.Rest.Client.Files.IFileServiceV1.GetConfiguration(global::System.Threading.CancellationToken cancellationToken)
            {
                // The token again is the only element; an argument array of a different length
                // than the resolved method's parameter list would not line up.
                var ______arguments = new object[] { cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetConfiguration", ______typeParameters19);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileConfiguration>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for CreateMetadata, resolved with ______typeParameters20.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>> global::TalraLio.Rest.Client.Files.IFileServiceV1.CreateMetadata(global::TalraLio.Rest.Client.Files.Models.FileMetadataCreateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { body, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CreateMetadata", ______typeParameters20);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for the one-id GetMetadata, resolved with ______typeParameters21.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>> global::TalraLio.Rest.Client.Files.IFileServiceV1.GetMetadata(global::System.Guid id, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetMetadata", ______typeParameters21);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for versioned GetMetadata. Example: GetMetadata(id, 5, ct) packs
            /// {id, 5, ct} and resolves with ______typeParameters22.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>> global::TalraLio.Rest.Client.Files.IFileServiceV1.GetMetadata(global::System.Guid id, int fileVersion, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, fileVersion, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetMetadata", ______typeParameters22);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for UpdateMetadata. The patch document object is forwarded as is;
            /// the patch operations are not applied or inspected on the client side.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>> global::TalraLio.Rest.Client.Files.IFileServiceV1.UpdateMetadata(global::System.Guid id, int fileVersion, global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Files.Models.FileMetadataUpdateRequest> patch, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, fileVersion, patch, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UpdateMetadata", ______typeParameters23);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileMetadataResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for UploadFile, resolved with ______typeParameters24. The caller
            /// keeps ownership of the StreamPart's stream.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileUploadResponse>> global::TalraLio.Rest.Client.Files.IFileServiceV1.UploadFile(global::TalraLio.Rest.Client.Files.Models.FileCreateRequest metadata, global::Refit.StreamPart content, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { metadata, content, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UploadFile", ______typeParameters24);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileUploadResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for UploadFileVersion, resolved with ______typeParameters25.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileUploadResponse>> global::TalraLio.Rest.Client.Files.IFileServiceV1.UploadFileVersion(global::System.Guid id, global::TalraLio.Rest.Client.Files.Models.FileCreateRequest metadata, global::Refit.StreamPart content, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, metadata, content, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UploadFileVersion", ______typeParameters25);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.FileUploadResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for DownloadFileVersion. The returned response wraps a live Stream,
            /// and the caller is responsible for disposing it.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.IO.Stream>> global::TalraLio.Rest.Client.Files.IFileServiceV1.DownloadFileVersion(global::System.Guid id, int fileVersion, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, fileVersion, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DownloadFileVersion", ______typeParameters26);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.IO.Stream>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for DownloadFile, resolved with ______typeParameters27.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.IO.Stream>> global::TalraLio.Rest.Client.Files.IFileServiceV1.DownloadFile(global::System.Guid id, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DownloadFile", ______typeParameters27);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::System.IO.Stream>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for DeleteFile. The non-generic cast must match the interface's
            /// Task&lt;IApiResponse&gt; exactly.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Files.IFileServiceV1.DeleteFile(global::System.Guid id, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteFile", ______typeParameters28);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for StartUpload without a file id, resolved with
            /// ______typeParameters29.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.StartUploadResponse>> global::TalraLio.Rest.Client.Files.IFileServiceV1.StartUpload(global::TalraLio.Rest.Client.Files.Models.StartUploadRequest request, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { request, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("StartUpload", ______typeParameters29);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.StartUploadResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for StartUpload with a file id. Swapping fileId and request in the
            /// array would mismatch the resolved parameter list.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.StartUploadResponse>> global::TalraLio.Rest.Client.Files.IFileServiceV1.StartUpload(global::System.Guid fileId, global::TalraLio.Rest.Client.Files.Models.StartUploadRequest request, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { fileId, request, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("StartUpload", ______typeParameters30);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.StartUploadResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for UploadChunk, resolved with ______typeParameters31.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.UploadChunkResponse>> global::TalraLio.Rest.Client.Files.IFileServiceV1.UploadChunk(global::System.Guid uploadId, global::Refit.StreamPart content, string contentRange, global::System.Threading.CancellationToken cancellationToken)
            {
                // Four slots in signature order: upload id, chunk stream, range string, token. The
                // range string is passed even when the caller supplies null, since the array just
                // stores the reference.
                var ______arguments = new object[] { uploadId, content, contentRange, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UploadChunk", ______typeParameters31);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.UploadChunkResponse>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for GetUploadStatus. As in the public form, the result carries no
            /// typed body.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Files.IFileServiceV1.GetUploadStatus(global::System.Guid uploadId, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { uploadId, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetUploadStatus", ______typeParameters32);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for CreateLink, resolved with ______typeParameters33.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>> global::TalraLio.Rest.Client.Files.IFileServiceV1.CreateLink(global::TalraLio.Rest.Client.Files.Models.LinkCreateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { body, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CreateLink", ______typeParameters33);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for GetLink, resolved with ______typeParameters34.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>> global::TalraLio.Rest.Client.Files.IFileServiceV1.GetLink(global::System.Guid id, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetLink", ______typeParameters34);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for UpdateLink. The whole LinkUpdateRequest body travels in the
            /// second slot.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>> global::TalraLio.Rest.Client.Files.IFileServiceV1.UpdateLink(global::System.Guid id, global::TalraLio.Rest.Client.Files.Models.LinkUpdateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, body, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UpdateLink", ______typeParameters35);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Link>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for DeleteLink, resolved with ______typeParameters36.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Files.IFileServiceV1.DeleteLink(global::System.Guid id, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { id, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteLink", ______typeParameters36);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for SetOwnership, resolved with ______typeParameters37.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Owner>> global::TalraLio.Rest.Client.Files.IFileServiceV1.SetOwnership(global::TalraLio.Rest.Client.Files.Models.OwnerCreateRequest body, global::System.Threading.CancellationToken cancellationToken)
            {
                var ______arguments = new object[] { body, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("SetOwnership", ______typeParameters37);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse<global::TalraLio.Rest.Client.Files.Models.Owner>>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
            
            /// <summary>
            /// Interface route for PatchOwnership, the last operation. It uses
            /// ______typeParameters38, which has the same contents as ______typeParameters18.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.IApiResponse> global::TalraLio.Rest.Client.Files.IFileServiceV1.PatchOwnership(global::Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<global::TalraLio.Rest.Client.Files.Models.OwnerPatchRequest> patch, global::System.Threading.CancellationToken cancellationToken)
            {
                // Patch document then token. As in every method here, the awaited value is
                // returned as Refit produced it, with no extra checks or mapping.
                var ______arguments = new object[] { patch, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("PatchOwnership", ______typeParameters38);
                return await ((global::System.Threading.Tasks.Task<global::Refit.IApiResponse>)______func(Client, ______arguments)).ConfigureAwait(false);
            }
        }
    }
}
