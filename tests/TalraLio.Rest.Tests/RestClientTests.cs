/*
 * Runs the Refit clients for tasks, files, users and the service registry end to end against
 * LocalHttpServer. Each test builds one client through ApiClientFactory, using a settings provider
 * that points every contract at the listener and a token provider with a fixed token. It makes one
 * call, then checks both the raw request the listener recorded and the IApiResponse the client
 * built from the canned answer. Each listener answers only one request, so every test makes a
 * single call on its server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.JsonPatch;
using Refit;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Common.Factories;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Files;
using TalraLio.Rest.Client.Files.Models;
using TalraLio.Rest.Client.Org;
using TalraLio.Rest.Client.Org.Queries;
using TalraLio.Rest.Client.ServiceRegistry;
using TalraLio.Rest.Client.ServiceRegistry.Models;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;
using TalraLio.Rest.Client.Tasks.Models.Task.Requests;
using TalraLio.Rest.Client.Tasks.Queries;
using Xunit;

namespace TalraLio.Rest.Tests
{
    /// <summary>
    /// The held Refit clients, made as the client API makes them (ApiClientFactory with a settings provider and
    /// an access token provider), send what their interface declares to a local listener and read its answer.
    /// </summary>
    public class RestClientTests
    {
        private sealed class Settings : IApiClientSettingsProvider
        {
            private readonly Uri _address;
            public Settings(Uri address) => _address = address;
            /// <summary>
            /// The same address and a 20-second timeout are returned for every contract type.
            /// </summary>
            public ApiClientSetting Get(Type type) => new ApiClientSetting { BaseAddress = _address, Timeout = TimeSpan.FromSeconds(20) };
            public bool IsRestTaskService => true;
        }

        private sealed class Token : IAccessTokenProvider
        {
            /// <summary>
            /// The fixed token ignores cancellation and should reach the listener as "Bearer
            /// token-1" in the Authorization header.
            /// </summary>
            public Task<string> GetAsync(CancellationToken cancellationToken = default) => Task.FromResult("token-1");
        }

        /// <summary>
        /// A new factory and a new client are built for each call.
        /// </summary>
        private static T Client<T>(LocalHttpServer server) where T : IApiContract =>
            new ApiClientFactory<T>(new Settings(server.BaseAddress), new Token()).Create();

        [Fact]
        public async Task TaskList_IsRequestedWithFilterPagingLanguageAndToken_AndReadBack()
        {
            var id = Guid.NewGuid();
            // The single task's Type is sent as the string "Basic" and must come back as the
            // TaskType.Basic enum value.
            using var server = new LocalHttpServer(200, $"[{{\"Id\":\"{id}\",\"Title\":\"Letter to client\",\"Type\":\"Basic\"}}]");
            var service = Client<ITaskServiceV1>(server);
            // The full type name ties the client to Refit's generated implementation class for
            // ITaskServiceV1.
            Assert.Equal("Refit.Implementation.Generated+TalraLioRestClientTasksITaskServiceV1", service.GetType().FullName);

            using var response = await service.GetTasks(new FilteredQueryParameters { Filter = "state eq 'draft'", Skip = 20, Limit = 10 }, "en-GB");

            var request = server.Request;
            Assert.Equal("GET", request.Method);
            Assert.Equal("/tasks/v1/tasks", request.Url.AbsolutePath);
            // The query is unescaped before matching, so the spaces and quotes in the filter
            // compare exactly as they were typed.
            var query = Uri.UnescapeDataString(request.Url.Query);
            Assert.Contains("$filter=state eq 'draft'", query);
            Assert.Contains("$skip=20", query);
            Assert.Contains("$limit=10", query);
            Assert.Equal("en-GB", request.Headers["Accept-Language"]);
            Assert.Equal("Bearer token-1", request.Headers["Authorization"]);

            Assert.True(response.IsSuccessful);
            var task = Assert.Single(response.Content);
            Assert.Equal(id, task.Id);
            Assert.Equal("Letter to client", task.Title);
            Assert.Equal(TaskType.Basic, task.Type);
        }

        [Fact]
        public async Task TaskUpdate_SendsJsonPatchWithETagAndStepOption()
        {
            var taskId = Guid.NewGuid();
            var optionId = Guid.NewGuid();
            using var server = new LocalHttpServer(204, null);
            var service = Client<ITaskServiceV1>(server);
            var patch = new JsonPatchDocument<TaskUpdateRequest>();
            // The patch should serialise as a replace operation on path "/State" with the enum
            // value written as its name, as the body checks below expect.
            patch.Replace(x => x.State, TaskState.OnSpecificStep);

            // The ETag "\"7\"" is passed with its quotes and must arrive unchanged in If-Match.
            // The option id travels as the workflowStepOptionId query value.
            using var response = await service.UpdateTask(taskId, patch, "\"7\"", optionId);

            var request = server.Request;
            Assert.Equal("PATCH", request.Method);
            Assert.Equal($"/tasks/v1/tasks/{taskId}", request.Url.AbsolutePath);
            // This query is not unescaped because a Guid's text has no characters that need
            // escaping.
            Assert.Contains($"workflowStepOptionId={optionId}", request.Url.Query);
            Assert.Equal("\"7\"", request.Headers["If-Match"]);
            Assert.Contains("\"op\":\"replace\"", request.BodyText);
            Assert.Contains("\"path\":\"/State\"", request.BodyText);
            Assert.Contains("\"value\":\"OnSpecificStep\"", request.BodyText);
            Assert.True(response.IsSuccessful);
        }

        [Fact]
        public async Task ServerError_IsReportedOnTheResponse_NotThrown()
        {
            using var server = new LocalHttpServer(404, "application/problem+json",
                Encoding.UTF8.GetBytes("{\"title\":\"Not Found\",\"status\":404}"));
            var service = Client<ITaskServiceV1>(server);

            // The listener answers 404 with a problem+json body, and the call returns a response
            // object instead of throwing.
            using var response = await service.GetTask(Guid.NewGuid());

            Assert.False(response.IsSuccessful);
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.Null(response.Content);
            // The title is read from the error body that the listener sent.
            Assert.Equal("Not Found", response.Error.ToProblemDetails().Title);
        }

        [Fact]
        public async Task FileUpload_SendsMetadataAndContentAsMultipart()
        {
            var fileId = Guid.NewGuid();
            using var server = new LocalHttpServer(201, $"{{\"Id\":\"{fileId}\",\"Version\":1,\"Name\":\"voice.selmeria\",\"ContentLength\":5,\"Tag\":\"RecordingFile\"}}");
            var service = Client<IFileServiceV1>(server);

            IApiResponse<FileUploadResponse> response;
            // The content stream is disposed once the upload call returns. The response object
            // lives on and is disposed in the using block further down.
            using (var content = new MemoryStream(Encoding.ASCII.GetBytes("AUDIO")))
            {
                response = await service.UploadFile(new FileCreateRequest { Tag = FileTag.RecordingFile },
                    new StreamPart(content, "voice.selmeria"));
            }

            var request = server.Request;
            Assert.Equal("POST", request.Method);
            Assert.Equal("/files/v1/files/content", request.Url.AbsolutePath);
            // The metadata part, its JSON tag, the file name and the raw "AUDIO" bytes are all
            // searched for in one multipart body decoded as text.
            Assert.StartsWith("multipart/form-data", request.ContentType);
            Assert.Contains("name=metadata", request.BodyText);
            Assert.Contains("\"Tag\":\"RecordingFile\"", request.BodyText);
            Assert.Contains("filename=voice.selmeria", request.BodyText);
            Assert.Contains("AUDIO", request.BodyText);

            using (response)
            {
                Assert.True(response.IsSuccessful);
                Assert.Equal(fileId, response.Content.Id);
                Assert.Equal(1, response.Content.Version);
            }
        }

        [Fact]
        public async Task FileDownload_ReadsTheVersionContentAsStream()
        {
            var fileId = Guid.NewGuid();
            // The payload includes a value above 127, so the copy must match byte for byte rather
            // than as ASCII text.
            var bytes = new byte[] { 1, 2, 3, 250 };
            using var server = new LocalHttpServer(200, "application/octet-stream", bytes);
            var service = Client<IFileServiceV1>(server);

            // The version number 3 becomes a path segment before /content.
            using var response = await service.DownloadFileVersion(fileId, 3);
            using var copy = new MemoryStream();
            // The response content is read as a stream after the call, and the listener has
            // already written all four bytes.
            await response.Content.CopyToAsync(copy);

            Assert.Equal($"/files/v1/files/{fileId}/versions/3/content", server.Request.Url.AbsolutePath);
            Assert.Equal(bytes, copy.ToArray());
        }

        [Fact]
        public async Task UserSearch_SendsTheQueryKeysOfPagedUserQueryParameter()
        {
            using var server = new LocalHttpServer(200, "[{\"DisplayName\":\"Ann Lee\",\"Type\":\"Full\",\"Roles\":[\"Manager\"]}]");
            var service = Client<IUserServiceV1>(server);

            // The Roles array must be sent as one comma-joined value, and UserName, which is left
            // unset, must not appear in the query at all.
            using var response = await service.GetUsers(
                new PagedUserQueryParameter { Limit = 5, SearchTerm = "lee", Roles = new[] { "Manager", "Users" } }, "en-GB");

            var query = Uri.UnescapeDataString(server.Request.Url.Query);
            Assert.Equal("/org/v1/users", server.Request.Url.AbsolutePath);
            Assert.Contains("$limit=5", query);
            Assert.Contains("SearchTerm=lee", query);
            Assert.Contains("Roles=Manager,Users", query);
            Assert.DoesNotContain("UserName=", query);
            var user = Assert.Single(response.Content);
            Assert.Equal("Ann Lee", user.DisplayName);
            // The role, sent as the string "Manager", must be read back as the UserRole.Manager
            // enum value.
            Assert.Equal(TalraLio.Rest.Client.Org.Models.UserRole.Manager, user.Roles.Single());
        }

        [Fact]
        public async Task CompatibilityCheck_PostsTheManifest_AndReadsNotModifiedAsAccepted()
        {
            // The 304 answer carries no body and a content length of 0.
            using var server = new LocalHttpServer(304, null);
            var service = Client<IServiceRegistryServiceV1>(server);
            var manifest = new Service
            {
                Name = "hub", Version = "5.4.3",
                Demands = { new Capability { Owner = new Service { Name = "urn:talralio:api:wf:task", Version = "1" }, Specification = "v1/tasks" } },
            };

            // The manifest name "hub" becomes the path segment under /v1/services, and the whole
            // manifest is posted as the body.
            using var response = await service.VerifyCompatibility(manifest.Name, manifest);

            Assert.Equal("POST", server.Request.Method);
            Assert.Equal("/v1/services/hub/compatibility", server.Request.Url.AbsolutePath);
            Assert.Contains("\"Specification\":\"v1/tasks\"", server.Request.BodyText);
            // Only the 304 status code is asserted; IsSuccessful is not checked.
            Assert.Equal(HttpStatusCode.NotModified, response.StatusCode);
        }
    }
}
