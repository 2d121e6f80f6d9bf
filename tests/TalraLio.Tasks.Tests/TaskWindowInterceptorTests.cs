/*
 * Tests for the task window's request interceptors and a few task-module helpers. Each handler
 * test builds a Unity container holding a mocked session, the JSON serializer and whatever further
 * mocks that handler draws on. It passes the container to the handler's constructor, so the
 * handler resolves its own dependencies. It then sends a TestRequest through Handle and checks the
 * response code and which calls reached the mocked services. The last test checks that an
 * interceptor claims a request only for its own URL and HTTP method.
 */
using System.IO;
using System.Net;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Module.Tasks.Interceptors;
using TalraLio.Module.Tasks.Writers;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Xunit;

namespace TalraLio.Tasks.Tests
{
    // Job 4 (the task window): the page's "local settings" PATCH goes through the interceptor,
    // which the module wires from its Unity container, to the user settings service.
    public class TaskWindowInterceptorTests
    {
        /// <summary>
        /// Shared by the settings handler tests and the URL matching test, so the URL that is
        /// handled and the URL that is matched are the same.
        /// </summary>
        private const string LocalSettingsUrl = "http://local.talralio.com/api/account/local-settings";

        /// <summary>
        /// The settings mock is returned next to the handler because the handler only reaches it
        /// through the session's GetService, so the tests need their own reference to verify
        /// writes.
        /// </summary>
        private static (PatchUserLocalSettingsHandler handler, Mock<IUserSettingsService> settings) CreateHandler()
        {
            var settings = new Mock<IUserSettingsService>();
            var session = new Mock<ISession>();
            // Only this service is set up; other GetService calls get Moq's loose default.
            session.Setup(s => s.GetService<IUserSettingsService>()).Returns(settings.Object);

            var container = new UnityContainer();
            container.RegisterInstance(session.Object);
            container.RegisterType<IJsonSerializer, JsonSerializer>();
            container.RegisterType<IUserSettingsWriter, UserSettingsWriter>();
            // The handler receives the whole container, not the services, so all of these
            // registrations must be in place before it is constructed.
            return (new PatchUserLocalSettingsHandler(container), settings);
        }

        [Fact]
        public async System.Threading.Tasks.Task Patch_of_local_settings_writes_each_value_and_answers_no_content()
        {
            var (handler, settings) = CreateHandler();
            // A two-entry JSON patch batch: a Replace of a boolean and an Add of a string, each
            // expected to become one SetLocalSetting call.
            var body = "[{\"Operation\":\"Replace\",\"KeyName\":\"KaraokeAudioHighlight\",\"Value\":true}," +
                       "{\"Operation\":\"Add\",\"KeyName\":\"ProofingMode\",\"Value\":\"full\"}]";

            // The second argument to Handle is not used by these tests and is passed as null.
            var response = await handler.Handle(new TestRequest(HttpMethod.Patch, LocalSettingsUrl, body), null);

            Assert.Equal(HttpStatusCode.NoContent, response.Code);
            // The values keep their JSON types: true reaches the service as a bool and "full" as a
            // string.
            settings.Verify(s => s.SetLocalSetting("KaraokeAudioHighlight", true), Times.Once);
            settings.Verify(s => s.SetLocalSetting("ProofingMode", "full"), Times.Once);
        }

        [Fact]
        public async System.Threading.Tasks.Task One_unsupported_operation_rejects_the_whole_batch()
        {
            var (handler, settings) = CreateHandler();
            var body = "[{\"Operation\":\"Replace\",\"KeyName\":\"KaraokeAudioHighlight\",\"Value\":true}," +
                       "{\"Operation\":3,\"KeyName\":\"ProofingMode\"}]";

            var response = await handler.Handle(new TestRequest(HttpMethod.Patch, LocalSettingsUrl, body), null);

            Assert.Equal(HttpStatusCode.BadRequest, response.Code);
            Assert.Contains("not supported", new StreamReader(response.Content).ReadToEnd());
            // The first entry is valid, yet it is never written, which shows the batch is rejected
            // before any value is set.
            settings.Verify(s => s.SetLocalSetting(It.IsAny<string>(), It.IsAny<bool>()), Times.Never);
        }

        [Fact]
        public async System.Threading.Tasks.Task The_pages_related_tasks_are_read_while_the_session_is_up()
        {
            var tasks = new Mock<ITaskService>();
            // It is only used as the out argument in the setup and in the verify, so both use the
            // same matcher.
            int total;
            // The third argument is fixed to false, so a call with true would not match and the
            // verify would fail.
            tasks.Setup(t => t.GetTasks(It.IsAny<TalraLio.Services.Common.Model.Search.TaskSearchParams>(), out total, false)).Returns(new TalraLio.Client.API.Model.Task[0]);
            var session = new Mock<ISession>();
            // The session reports Active; this is the state in which the handler is expected to
            // query tasks.
            session.Setup(s => s.SessionInfo.State).Returns(TalraLio.Client.API.Comms.Session.States.State.Active);
            session.Setup(s => s.GetService<ITaskService>()).Returns(tasks.Object);
            var container = new UnityContainer();
            container.RegisterInstance(session.Object);
            container.RegisterType<IJsonSerializer, JsonSerializer>();
            // The mapper mock only needs to be resolvable; its methods return defaults.
            container.RegisterInstance(new Mock<AutoMapper.IMapper>().Object);
            var handler = new GetRelatedTasksHandler(container);

            var request = new TestRequest(HttpMethod.Get, "http://local.talralio.com/tasks/" + System.Guid.NewGuid() + "/related");
            // The request carries a language header, as it would when it comes from the page.
            request.Headers["X-Accept-Language"] = "en-GB";

            var response = await handler.Handle(request, null);

            Assert.Equal(HttpStatusCode.OK, response.Code);
            tasks.Verify(t => t.GetTasks(It.IsAny<TalraLio.Services.Common.Model.Search.TaskSearchParams>(), out total, false), Times.Once);
        }

        [Fact]
        public async System.Threading.Tasks.Task A_save_the_page_reports_is_tracked_as_saved_task_changes()
        {
            var telemetry = new Mock<ITelemetryService>();
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<ITelemetryService>()).Returns(telemetry.Object);
            var events = new Microsoft.Practices.Prism.PubSubEvents.EventAggregator();
            // The helper is built with the same session and event aggregator that the container
            // holds, so that it sees the events produced by the post handler.
            var helper = new TalraLio.Client.Infrastructure.Helpers.HubTelemetryHelper(session.Object, events);
            var converter = new Mock<TalraLio.Module.Tasks.IModelConverter>();
            // Any module task converts to an empty API task, so the empty Task object in the body
            // is enough.
            converter.Setup(c => c.Convert(It.IsAny<TalraLio.Module.Tasks.Models.Task>())).Returns(new TalraLio.Client.API.Model.Task());
            var container = new UnityContainer();
            container.RegisterInstance(session.Object);
            container.RegisterType<IJsonSerializer, JsonSerializer>();
            container.RegisterInstance<Microsoft.Practices.Prism.PubSubEvents.IEventAggregator>(events);
            container.RegisterInstance(converter.Object);

            var response = await new PostTelemetryHandler(container).Handle(
                new TestRequest(HttpMethod.Post, "http://local.talralio.com/telemetry/TaskEvent", "{\"Name\":\"Save\",\"Task\":{}}"), null);

            Assert.Equal(HttpStatusCode.NoContent, response.Code);
            telemetry.Verify(t => t.TrackEvent("Save Task Changes", It.IsAny<System.Collections.Generic.IDictionary<string, string>>(), null), Times.Once);
            // Nothing else refers to the helper after it is built; KeepAlive keeps it reachable
            // until after the verify, so it cannot be collected while the request is handled.
            System.GC.KeepAlive(helper);
        }

        [Fact]
        public void An_emailed_body_is_quoted_printable_as_its_header_says()
        {
            // The body contains an '=' sign, which quoted-printable must write as =3D; "width=100"
            // becomes "width=3D100".
            var content = new TalraLio.Module.Tasks.Helpers.EmailFileHelper().BuildContent("Letter", "<td width=100>");

            Assert.Contains("Content-Transfer-Encoding: quoted-printable", content);
            Assert.Contains("width=3D100", content);
        }

        [Fact]
        public async System.Threading.Tasks.Task A_remembered_author_who_no_longer_exists_gives_no_requester()
        {
            var id = System.Guid.NewGuid();
            var settings = new Mock<IUserSettingsService>();
            // Retaining the remembered author is switched on, and the remembered id is a fresh
            // Guid.
            settings.Setup(s => s.GetLocalSetting<bool>("RetainPersistedAuthor")).Returns(true);
            settings.Setup(s => s.GetLocalSetting<string>("PersistedAuthorForSecretary")).Returns(id.ToString());
            var users = new Mock<IUserService>();
            // The remembered id looks up no user, while a current user does exist.
            users.Setup(u => u.GetUserByIdAsync(id)).ReturnsAsync((TalraLio.Client.API.Model.User)null);
            users.Setup(u => u.GetCurrentUserAsync(true)).ReturnsAsync(new TalraLio.Client.API.Model.User());
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<IUserSettingsService>()).Returns(settings.Object);
            session.Setup(s => s.GetService<IUserService>()).Returns(users.Object);
            session.Setup(s => s.GetService<IUserRightService>()).Returns(new Mock<IUserRightService>().Object);
            session.Setup(s => s.GetService<ILoggerService>()).Returns(new Mock<ILoggerService>().Object);

            // The provider must return null here instead of falling back to the current user.
            Assert.Null(await new TalraLio.Module.Tasks.Providers.MostRecentlyUsedProvider(session.Object).GetRequestedByAsync());
        }

        [Fact]
        public async System.Threading.Tasks.Task The_karaoke_timeline_is_read_for_the_task_at_the_end_of_the_pages_path()
        {
            var id = System.Guid.NewGuid().ToString();
            // The same TaskFile object links each step: it is found for the id, downloaded,
            // decrypted to text, and that text is converted to a timeline.
            var idx = new TalraLio.Client.API.Model.TaskFile();
            var transcription = new Mock<TalraLio.Module.Tasks.Providers.ITranscriptionProvider>();
            transcription.Setup(t => t.GetIdxFile(id)).Returns(idx);
            transcription.Setup(t => t.EnsureFileIsDownloaded(idx)).Returns(System.Threading.Tasks.Task.CompletedTask);
            transcription.Setup(t => t.GetUnencryptedText(idx)).Returns("<idx/>");
            var converter = new Mock<TalraLio.Module.Tasks.Converters.IIdxFileConverter>();
            converter.Setup(c => c.ConvertToKaraokeTimeline("<idx/>")).Returns(new TalraLio.Module.Tasks.Models.KaraokeTimeline());
            var container = new UnityContainer();
            container.RegisterInstance(new Mock<ISession>().Object);
            container.RegisterType<IJsonSerializer, JsonSerializer>();
            container.RegisterInstance(transcription.Object);
            container.RegisterInstance(converter.Object);

            var response = await new GetKaraokeTimelineHandler(container).Handle(
                new TestRequest(HttpMethod.Get, "http://local.talralio.com/assets/plugins/bhdocs/karaoke-timeline/" + id), null);

            Assert.Equal(HttpStatusCode.OK, response.Code);
        }

        [Fact]
        public async System.Threading.Tasks.Task Users_asked_for_by_id_leave_out_the_current_and_service_users_unless_asked()
        {
            // UserGuid is left unset here, so it is Guid.Empty, the first id in the query below.
            var me = new TalraLio.Client.API.Model.User { UserType = TalraLio.NetCommon.UserType.Full };
            var robot = new TalraLio.Client.API.Model.User { UserGuid = System.Guid.NewGuid(), UserType = TalraLio.NetCommon.UserType.Service };
            var other = new TalraLio.Client.API.Model.User { UserGuid = System.Guid.NewGuid(), UserType = TalraLio.NetCommon.UserType.Full };
            var users = new Mock<IUserService>();
            // The service returns all three users whatever ids are asked for, so any narrowing of
            // the result comes from the handler.
            users.Setup(u => u.GetUsersByIdAsync(It.IsAny<System.Collections.Generic.IEnumerable<System.Guid>>())).ReturnsAsync(new[] { me, robot, other });
            var session = new Mock<ISession>();
            session.Setup(s => s.SessionInfo.State).Returns(TalraLio.Client.API.Comms.Session.States.State.LoggedIn);
            session.Setup(s => s.SessionInfo.UserInfo).Returns(new TalraLio.Client.API.Comms.Session.UserInfo());
            session.Setup(s => s.GetService<IUserService>()).Returns(users.Object);
            var converter = new Mock<TalraLio.Module.Tasks.IModelConverter>();
            var container = new UnityContainer();
            container.RegisterInstance(session.Object);
            container.RegisterType<IJsonSerializer, JsonSerializer>();
            container.RegisterInstance(converter.Object);
            var handler = new GetUsersHandler(container);
            // The query asks for three ids: Guid.Empty, the service user and the other full user.
            var ids = "?userIds=" + System.Guid.Empty + "," + robot.UserGuid + "," + other.UserGuid;

            await handler.Handle(new TestRequest(HttpMethod.Get, "http://local.talralio.com/users" + ids), null);
            // With neither flag set, only the other full user is left, so the total count header
            // is "1" and only that user is converted.
            Assert.Equal("1", handler.GetWebViewSettings().GetCoreWebView2Headers()["X-Total-Count"]);
            converter.Verify(c => c.Convert(other), Times.Once);

            // With both flags set, all three users are kept and the header becomes "3"; the header
            // is read from the same handler after each call.
            await handler.Handle(new TestRequest(HttpMethod.Get, "http://local.talralio.com/users" + ids + "&includeServiceUsers=true&includeCurrentUser=true"), null);
            Assert.Equal("3", handler.GetWebViewSettings().GetCoreWebView2Headers()["X-Total-Count"]);
        }

        [Fact]
        public void Interceptor_matches_its_url_only_for_its_method()
        {
            var (handler, _) = CreateHandler();

            // A match returns the handler itself; a different method on the same URL, or the same
            // method on a different path, returns null.
            Assert.Same(handler, handler.Match(new System.Uri(LocalSettingsUrl), HttpMethod.Patch));
            Assert.Null(handler.Match(new System.Uri(LocalSettingsUrl), HttpMethod.Get));
            Assert.Null(handler.Match(new System.Uri("http://local.talralio.com/api/tasks"), HttpMethod.Patch));
        }
    }
}
