using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MessagePack;
using MessagePack.Resolvers;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Refit;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.Oidc;
using TalraLio.Client.Oidc.Serialization;
using TalraLio.Core.IdentityProviders;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Common.Factories;
using TalraLio.Rest.Client.Files;
using TalraLio.Rest.Client.Files.Models;
using TalraLio.Rest.Client.Org;
using TalraLio.Rest.Client.Tasks;
using ReferenceIdentifier = TalraLio.Rest.Client.Tasks.Models.ReferenceIdentifier;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;
using TalraLio.Rest.Client.Tasks.Models.Task.Requests;
using TalraLio.Rest.Client.Tasks.Queries;
using Xunit;
using RestTask = TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse;
using SyncTask = TalraLio.Api.Sync.Contracts.Sync.TaskResponse;

namespace TalraLio.Server.Tests
{
    /// <summary>
    /// The client's own REST clients (026/030/054 made by ApiClientFactory as the client API makes them), its OIDC
    /// library (016) and a SignalR connection like its SyncServiceClient's, against the stand-in server process.
    /// </summary>
    public class ServerTests : IClassFixture<ServerProcess>
    {
        private static readonly Guid Author = new Guid("0b7e5a52-33f4-4d8e-9a0c-6c1f2d3e4a01");
        private static readonly Guid Typing = new Guid("8d3c1e40-0000-4000-8000-000000000001");
        private static readonly Guid SendForTyping = new Guid("8d3c1e40-0000-4000-8000-0000000000b1");
        private readonly ServerProcess _server;

        public ServerTests(ServerProcess server) => _server = server;

        private sealed class Settings : IApiClientSettingsProvider
        {
            private readonly Uri _address;
            public Settings(Uri address) => _address = address;
            public ApiClientSetting Get(Type type) => new ApiClientSetting { BaseAddress = _address, Timeout = TimeSpan.FromSeconds(30) };
            public bool IsRestTaskService => true;
        }

        private sealed class Token : IAccessTokenProvider
        {
            private readonly string _token;
            public Token(string token) => _token = token;
            public Task<string> GetAsync(CancellationToken cancellationToken = default) => Task.FromResult(_token);
        }

        private async Task<T> Client<T>(string token = null) where T : IApiContract =>
            new ApiClientFactory<T>(new Settings(_server.BaseAddress), new Token(token ?? await _server.TokenFor("author", "author-pass"))).Create();

        private static string ETagOf(IApiResponse response) => response.Headers.ETag?.ToString();

        private async Task<RestTask> CreateTask(string title)
        {
            var tasks = await Client<ITaskServiceV1>();
            using (var created = await tasks.CreateTask(new TaskCreateRequest
            {
                Title = title, Type = TaskType.Basic, Author = new ReferenceIdentifier { Id = Author }, Workflow = new ReferenceIdentifier { Id = Typing },
            }))
            {
                Assert.True(created.IsSuccessStatusCode, created.Error?.Message);
                return created.Content;
            }
        }

        [Fact]
        public async Task Login_through_the_client_oidc_library_gives_a_token_that_the_api_takes()
        {
            var authority = _server.BaseAddress.AbsoluteUri.TrimEnd('/');
            var wrapper = new OidcClientWrapper(new JsonSerializer(), new LanguageHelper());
            var provider = new OidcIdentityProvider { Url = authority, Settings = await wrapper.GetOpenIdSettings(authority) };
            wrapper.SetAuthority(provider);
            wrapper.SetClientId("talralio.hub");
            wrapper.AddScope(StandardScopes.OpenId);
            wrapper.AddScope(StandardScopes.Profile);
            wrapper.AddScope(StandardScopes.Offline);
            wrapper.Initialise();
            wrapper.SetRedirectUri(wrapper.GetLoopbackRedirectUri());
            wrapper.SetValidationKeys(provider.Settings.JsonValidationKeys);
            var startUrl = await wrapper.PrepareLoginAsync();

            // The browser: the sign-in page, then its form sent back with the user's name and password.
            using (var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                var page = await browser.GetStringAsync(startUrl);
                var fields = Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]*)\" value=\"([^\"]*)\"/>").Cast<Match>()
                    .ToDictionary(m => WebUtility.HtmlDecode(m.Groups[1].Value), m => WebUtility.HtmlDecode(m.Groups[2].Value));

                fields["username"] = "author";
                fields["password"] = "wrong";
                var refused = await browser.PostAsync(new Uri(_server.BaseAddress, "/connect/authorize"), new FormUrlEncodedContent(fields));
                Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);

                fields["password"] = "author-pass";
                var signedIn = await browser.PostAsync(new Uri(_server.BaseAddress, "/connect/authorize"), new FormUrlEncodedContent(fields));
                Assert.Equal(HttpStatusCode.Redirect, signedIn.StatusCode);

                var tokens = await wrapper.ProcessResponseAsync(signedIn.Headers.Location.AbsoluteUri);

                Assert.False(tokens.IsError, tokens.ErrorMessage);
                Assert.Equal(Author.ToString(), tokens.User.FindFirst("sub").Value);
                var users = await Client<IUserServiceV1>(tokens.AccessToken);
                using (var me = await users.GetUser(Author))
                {
                    Assert.True(me.IsSuccessStatusCode);
                    Assert.Equal("Alex Author", me.Content.DisplayName);
                }
                var refreshed = await wrapper.RefreshTokenAsync(tokens.RefreshToken);
                Assert.False(refreshed.IsError, refreshed.ErrorMessage);
            }
        }

        [Fact]
        public async Task Without_a_token_of_the_server_the_api_answers_401()
        {
            var tasks = await Client<ITaskServiceV1>("not-a-token");
            using (var response = await tasks.GetTasks(new FilteredQueryParameters()))
            {
                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            }
        }

        [Fact]
        public async Task Task_create_list_update_reads_back_what_was_stored()
        {
            var created = await CreateTask("Letter to client");
            Assert.Equal("Dictate", created.Workflow.CurrentStep.Name);
            var tasks = await Client<ITaskServiceV1>();

            using (var listed = await tasks.GetTasks(new FilteredQueryParameters { Filter = "Title eq 'Letter to client'" }, "en-GB"))
            {
                Assert.Equal(created.Id, Assert.Single(listed.Content).Id);
            }

            string etag;
            using (var read = await tasks.GetTask(created.Id)) etag = ETagOf(read);
            var patch = new JsonPatchDocument<TaskUpdateRequest>();
            patch.Replace(t => t.Title, "Letter to the client");
            patch.Replace(t => t.Confidential, true);
            using (var updated = await tasks.UpdateTask(created.Id, patch, etag, null))
            {
                Assert.True(updated.IsSuccessStatusCode, updated.Error?.Message);
            }
            using (var read = await tasks.GetTask(created.Id))
            {
                Assert.Equal("Letter to the client", read.Content.Title);
                Assert.True(read.Content.Confidential);
            }

            // A second update with the ETag read before the first one is refused.
            using (var stale = await tasks.UpdateTask(created.Id, patch, etag, null))
            {
                Assert.Equal(HttpStatusCode.PreconditionFailed, stale.StatusCode);
            }
        }

        [Fact]
        public async Task A_task_another_user_has_locked_cannot_be_locked_but_can_be_unlocked()
        {
            var created = await CreateTask("Locked letter");
            var typist = await Client<ITaskServiceV1>(await _server.TokenFor("typist", "typist-pass"));
            using (var locked = await (await Client<ITaskServiceV1>()).Lock(created.Id)) Assert.True(locked.IsSuccessStatusCode);
            using (var taken = await typist.Lock(created.Id)) Assert.Equal(423, (int)taken.StatusCode);
            using (var released = await typist.Unlock(created.Id)) Assert.True(released.IsSuccessStatusCode, released.Error?.Message);
        }

        [Fact]
        public async Task A_step_option_moves_the_task_to_the_next_step_of_its_workflow()
        {
            var created = await CreateTask("Memo for typing");
            var tasks = await Client<ITaskServiceV1>();
            string etag;
            using (var read = await tasks.GetTask(created.Id)) etag = ETagOf(read);

            using (var moved = await tasks.TransitionStep(created.Id, SendForTyping, etag))
            {
                Assert.True(moved.IsSuccessStatusCode, moved.Error?.Message);
                Assert.Equal("Type", moved.Content.Workflow.CurrentStep.Name);
                Assert.NotNull(moved.Content.Sent);
            }
            // The option belongs to the step the task has left.
            using (var again = await tasks.TransitionStep(created.Id, SendForTyping, null))
            {
                Assert.Equal(HttpStatusCode.Conflict, again.StatusCode);
            }
        }

        [Fact]
        public async Task A_split_makes_one_task_per_part_and_cancelling_it_removes_them()
        {
            var created = await CreateTask("Two letters");
            var tasks = await Client<ITaskServiceV1>();
            var request = new TaskSplitRequest();
            request.TaskSplits.Add(new TaskSplit { Title = "First letter", WorkflowId = Typing });
            request.TaskSplits.Add(new TaskSplit { Title = "Second letter", WorkflowId = Typing });
            string etag;
            using (var split = await tasks.Split(created.Id, null, request))
            {
                Assert.True(split.IsSuccessStatusCode, split.Error?.Message);
                etag = ETagOf(split);
            }
            using (var read = await tasks.GetTask(created.Id)) Assert.Equal(TaskState.Split, read.Content.State);
            using (var parts = await tasks.GetTasks(new FilteredQueryParameters { Filter = $"ParentId eq '{created.Id}'" }))
            {
                Assert.Equal(new[] { "First letter", "Second letter" }, parts.Content.Select(t => t.Title).OrderBy(t => t));
            }

            using (var cancelled = await tasks.CancelSplit(created.Id, etag)) Assert.True(cancelled.IsSuccessStatusCode, cancelled.Error?.Message);
            using (var parts = await tasks.GetTasks(new FilteredQueryParameters { Filter = $"ParentId eq '{created.Id}'" })) Assert.Empty(parts.Content);
            using (var read = await tasks.GetTask(created.Id)) Assert.Equal(TaskState.Draft, read.Content.State);
        }

        [Fact]
        public async Task File_upload_then_download_gives_back_each_version()
        {
            var files = await Client<IFileServiceV1>();
            var first = Encoding.UTF8.GetBytes("Dear client, first draft.");
            var second = Encoding.UTF8.GetBytes("Dear client, second draft.");

            Guid id;
            using (var uploaded = await files.UploadFile(new FileCreateRequest { Tag = FileTag.TranscriptFile }, new StreamPart(new MemoryStream(first), "letter.txt", "text/plain")))
            {
                Assert.True(uploaded.IsSuccessStatusCode, uploaded.Error?.Message);
                Assert.Equal("letter.txt", uploaded.Content.Name);
                Assert.Equal(first.Length, uploaded.Content.ContentLength);
                id = uploaded.Content.Id;
            }
            using (var again = await files.UploadFileVersion(id, new FileCreateRequest { Tag = FileTag.TranscriptFile }, new StreamPart(new MemoryStream(second), "letter.txt", "text/plain")))
            {
                Assert.Equal(2, again.Content.Version);
            }

            Assert.Equal(second, await Bytes(await files.DownloadFile(id)));
            Assert.Equal(first, await Bytes(await files.DownloadFileVersion(id, 1)));
            using (var metadata = await files.GetMetadata(id))
            {
                Assert.Equal(FileTag.TranscriptFile, metadata.Content.Tag);
                Assert.Equal(UploadState.Completed, metadata.Content.UploadState);
            }
        }

        [Fact]
        public async Task A_chunked_upload_takes_chunks_in_order_only()
        {
            var files = await Client<IFileServiceV1>();
            var content = Encoding.UTF8.GetBytes("0123456789");
            Guid uploadId;
            using (var started = await files.StartUpload(new StartUploadRequest { Name = "dictation.wav", Tag = FileTag.RecordingFile, ContentLength = content.Length }))
            {
                uploadId = started.Content.Id;
            }
            StreamPart Part(int from, int count) => new StreamPart(new MemoryStream(content, from, count), "dictation.wav", "application/octet-stream");

            using (var chunk = await files.UploadChunk(uploadId, Part(0, 4), "bytes 0-3/10")) Assert.True(chunk.IsSuccessStatusCode, chunk.Error?.Message);
            using (var gap = await files.UploadChunk(uploadId, Part(6, 4), "bytes 6-9/10")) Assert.Equal((HttpStatusCode)416, gap.StatusCode);
            using (var last = await files.UploadChunk(uploadId, Part(4, 6), "bytes 4-9/10"))
            {
                Assert.True(last.IsSuccessStatusCode, last.Error?.Message);
                Assert.Equal(content, await Bytes(await files.DownloadFile(last.Content.Id)));
            }
        }

        [Fact]
        public async Task The_older_files_client_creates_versions_and_reads_each_back()
        {
            var token = new Token(await _server.TokenFor("author", "author-pass"));
            var client = new TalraLio.Api.Files.Client.FilesClient(new HttpClient { BaseAddress = _server.BaseAddress });
            var metadata = new TalraLio.Api.Files.Client.Models.FileMetadataModel { FileId = Guid.NewGuid(), FileName = "note.txt", Extension = ".txt", OwnerId = Author };

            var created = await client.CreateFile(token, new MemoryStream(Encoding.UTF8.GetBytes("one")), metadata);
            var updated = await client.UpdateFile(token, created.Id, new MemoryStream(Encoding.UTF8.GetBytes("two")), metadata);

            Assert.Equal(metadata.FileId, created.Id);
            Assert.Equal(2, updated.Version);
            using (var first = await client.GetFileContent(token, created.Id, 1))
            {
                Assert.Equal("one", await first.Content.ReadAsStringAsync());
            }
            // A second file under the same id is refused.
            await Assert.ThrowsAnyAsync<Exception>(() => client.CreateFile(token, new MemoryStream(new byte[1]), metadata));
        }

        [Fact]
        public async Task A_user_created_through_the_api_is_found_and_patched()
        {
            var users = await Client<IUserServiceV1>();
            Guid id;
            using (var created = await users.CreateUser(new TalraLio.Rest.Client.Org.Models.UserCreateRequest { UserName = "new.user", DisplayName = "New User", FirstName = "New", LastName = "User" }))
            {
                Assert.True(created.IsSuccessStatusCode, created.Error?.Message);
                id = created.Content.Id;
            }
            var patch = new JsonPatchDocument<TalraLio.Rest.Client.Org.Models.UserUpdateRequest>();
            patch.Replace(u => u.JobTitle, "Paralegal");
            using (var patched = await users.UpdateUser(id, patch)) Assert.True(patched.IsSuccessStatusCode, patched.Error?.Message);

            using (var found = await users.GetUsers(new TalraLio.Rest.Client.Org.Queries.PagedUserQueryParameter { SearchTerm = "new us" }, "en-GB"))
            {
                var user = Assert.Single(found.Content);
                Assert.Equal(id, user.Id);
                Assert.Equal("Paralegal", user.JobTitle);
            }
        }

        [Fact]
        public async Task The_registry_accepts_a_manifest_it_serves_and_refuses_a_newer_major_version()
        {
            var registry = await Client<TalraLio.Rest.Client.ServiceRegistry.IServiceRegistryServiceV1>();
            TalraLio.Rest.Client.ServiceRegistry.Models.Service Manifest(string taskApiVersion) => new TalraLio.Rest.Client.ServiceRegistry.Models.Service
            {
                Name = "hub", Version = "5.4.3",
                Demands = new List<TalraLio.Rest.Client.ServiceRegistry.Models.Capability>
                {
                    new TalraLio.Rest.Client.ServiceRegistry.Models.Capability
                    {
                        Owner = new TalraLio.Rest.Client.ServiceRegistry.Models.Service { Name = "urn:talralio:api:wf:task", Version = taskApiVersion },
                        Specification = "v1/tasks",
                    },
                },
            };

            using (var ok = await registry.VerifyCompatibility("hub", Manifest("1.0.0"))) Assert.Equal(HttpStatusCode.NotModified, ok.StatusCode);
            using (var refused = await registry.VerifyCompatibility("hub", Manifest("2.0.0"))) Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        }

        private static async Task<byte[]> Bytes(IApiResponse<Stream> response)
        {
            using (response)
            using (var copy = new MemoryStream())
            {
                Assert.True(response.IsSuccessStatusCode, response.Error?.Message);
                await response.Content.CopyToAsync(copy);
                return copy.ToArray();
            }
        }

        [Fact]
        public async Task Sync_round_sends_stored_tasks_pushes_changes_and_extends_the_session()
        {
            var token = await _server.TokenFor("author", "author-pass");
            // The resolvers of the client API's SyncServiceClient.
            var resolver = CompositeResolver.Create(NativeGuidResolver.Instance, NativeDateTimeResolver.Instance, NativeDecimalResolver.Instance,
                BuiltinResolver.Instance, AttributeFormatterResolver.Instance, StandardResolverAllowPrivate.Instance,
                PrimitiveObjectResolver.Instance, DynamicContractlessObjectResolverAllowPrivate.Instance);
            var connection = new HubConnectionBuilder()
                .WithUrl(new Uri(_server.BaseAddress, "/sync/v1/hub"), o => o.AccessTokenProvider = () => Task.FromResult(token))
                .AddMessagePackProtocol(o => o.SerializerOptions = MessagePackSerializerOptions.Standard.WithResolver(resolver))
                .Build();
            var pushed = new TaskCompletionSource<SyncMessage>();
            connection.On<SyncMessage>("OnMessage", m => { if (m.Data.Tasks.OfType<SyncTask>().Any(t => t.Title == "Synced letter, typed")) pushed.TrySetResult(m); });
            await connection.StartAsync();
            try
            {
                var session = await connection.InvokeAsync<SessionResponse>("StartSession");
                var created = await CreateTask("Synced letter");

                var resync = (ReSyncResponse)await connection.InvokeCoreAsync("StartSync", typeof(ReSyncResponse),
                    new object[] { new ClientVersion(5, 4, 3, "hub"), 0L, null, DateTimeOffset.MinValue, 2057, false });
                Assert.True(resync.IsSuccess());
                var message = (ReSyncMessage)resync.Message;
                Assert.True(message.Header.IsFullRefresh);
                Assert.Equal(Author, message.Header.UserGuid);
                var synced = message.Data.Tasks.OfType<SyncTask>().Single(t => t.TaskGuid == created.Id);
                Assert.Equal("Synced letter", synced.Title);
                Assert.Equal(Typing, synced.WorkflowGuid);
                // Open is the client's "locked by someone" (its REST mapper reads Lock.Locked): a new task is not.
                Assert.False(synced.Open);

                // From the last timestamp on, only what changed since comes.
                var since = (ReSyncResponse)await connection.InvokeCoreAsync("StartSync", typeof(ReSyncResponse),
                    new object[] { new ClientVersion(5, 4, 3, "hub"), message.Header.MaxTimestamp, DateTimeOffset.UtcNow, DateTimeOffset.UtcNow, 2057, false });
                Assert.Empty(((ReSyncMessage)since.Message).Data.Tasks);

                var tasks = await Client<ITaskServiceV1>(token);
                var patch = new JsonPatchDocument<TaskUpdateRequest>();
                patch.Replace(t => t.Title, "Synced letter, typed");
                // A data field as the client's update writes it: pushed under the client's attribute name.
                patch.Add(t => t.DataFields["Profiling.Client"], new TalraLio.Rest.Client.Tasks.Models.Task.DataField { FieldName = "Profiling.Client", FieldValue = "Acme" });
                using (await tasks.UpdateTask(created.Id, patch, null, null)) { }
                Assert.Same(pushed.Task, await Task.WhenAny(pushed.Task, Task.Delay(TimeSpan.FromSeconds(20))));
                Assert.Equal("Acme", pushed.Task.Result.Data.Tasks.OfType<SyncTask>().Single().CustomAttributes["profiling_parentname"]);

                var sync = await Client<ISyncServiceV1>(token);
                using (var extended = await sync.ExtendSession(session.ConnectionId)) Assert.True(extended.IsSuccessStatusCode);
                using (var unknown = await sync.ExtendSession("no-such-session")) Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
            }
            finally
            {
                await connection.DisposeAsync();
            }
        }
    }
}
