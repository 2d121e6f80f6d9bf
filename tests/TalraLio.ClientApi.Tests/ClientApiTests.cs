/*
 * Tests the client API against a local SQLite cache, with no server reached. LocalCacheFixture is
 * shared by the class's tests through IClassFixture. It creates and migrates the database file and
 * builds a UnitOfWorkProvider on it. It registers that provider into the API's process-wide Unity
 * container, together with no-op notification and event types, a fixed signed-in session, a hub
 * provider that throws and a null security token. Each test builds an ApiContainer for the Hub
 * application, resolves workers, drives task creation, sync messages or converters, then reads the
 * cache through its own unit of work. NextTimestamp makes every sync message newer than the last
 * one sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Common.Databases;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Connection;
using TalraLio.Client.API.Data.Cryptography;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Initialisation;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.API.Synchronisation;
using TalraLio.Client.Common.Configuration;
using TalraLio.NetCommon;
using Unity;
using Xunit;
using ApiModel = TalraLio.Client.API.Model;
using DataModel = TalraLio.Client.API.Data.Model;

namespace TalraLio.ClientApi.Tests
{
    /// <summary>
    /// The client API on its local cache: a SQLite file in a temporary folder, opened and migrated by the data
    /// part's own initialiser, and the API's classes taken from its own container (UnityConfiguration) as the
    /// program takes them. Nothing here reaches a server.
    /// </summary>
    public sealed class LocalCacheFixture : IDisposable
    {
        /// <summary>
        /// Each fixture gets its own folder under a shared test folder in the temp path, so runs
        /// never share a database file.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "TalraLio.ClientApi.Tests", Guid.NewGuid().ToString("N"));

        public LocalCacheFixture()
        {
            Directory.CreateDirectory(_folder);
            var file = Path.Combine(_folder, "ClientCache.db");

            // The connection provider takes the file path from FolderPathManager, the key from
            // FixedKeyManager and settings from the test assembly's .config file.
            var connectionProvider = new DbConnectionProvider(new FolderPathManager(file), new FixedKeyManager(),
                new ConfigEditor(typeof(ClientApiTests).Assembly.Location + ".config"), new DatabaseProvider());
            // The schema is created or migrated on a fresh connection before any unit of work
            // opens the cache.
            using (var context = new DatabaseContextProvider().GetDbContext(connectionProvider.CreateDbConnection(), true))
            {
                context.Initialise();
            }

            // Every transactional update made by this provider gets a NoEventDispatcher, so saving
            // through it raises no model events.
            UnitOfWorkProvider = new UnitOfWorkProvider(new DatabaseContextProvider(), connectionProvider,
                new TransactionalUpdateFactory(() => new NoEventDispatcher()),
                new TalraLio.Client.API.Logging.Logger(TalraLio.Client.Logging.Logger.Log),
                TalraLio.Client.API.Mapping.TypeMapper.Instance);

            // The API's own (process-wide) container, with this cache and a signed-in user in it.
            Container = UnityConfiguration.Container;
            // The registrations below go into the shared container, so later resolutions anywhere
            // in the process, including through ApiContainer, get these instances.
            Container.RegisterInstance(UnitOfWorkProvider);
            Container.RegisterInstance<IDbConnectionProvider>(connectionProvider);
            // Model change notifications of the cache: none is listened to here.
            Container.RegisterInstance<IEventDispatcher>(new NoEventDispatcher());
            Container.RegisterInstance<INotificationQueue>(new NoNotificationQueue());
            // Gives workers that look up the session a signed-in user.
            Container.RegisterInstance<ISessionInfo>(new ClientApiTests.SignedInSession());
            // No WCF hub here (and Mono cannot build the WCF service factory): the cache-only paths under test never call it.
            Container.RegisterInstance<IHubServiceProvider>(new NoHubService());
            // Nobody is signed in to a server here: no security token.
            Container.RegisterInstance<TalraLio.Services.Factory.Interfaces.ISecurityTokenProvider>(new NoSecurityToken());
        }

        public IUnitOfWorkProvider UnitOfWorkProvider { get; }

        public IUnityContainer Container { get; }

        public void Dispose()
        {
            // SQLite's pooled connections keep the file open; clearing them lets the folder be
            // deleted.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            // A file still locked only leaves the folder behind; teardown does not fail.
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        private sealed class NoSecurityToken : TalraLio.Services.Factory.Interfaces.ISecurityTokenProvider
        {
            public System.IdentityModel.Tokens.SecurityToken GetSecurityToken() => null;
        }

        private sealed class NoHubService : IHubServiceProvider
        {
            /// <summary>
            /// Any code path that reaches the hub fails with this exception, as the deadline test
            /// expects.
            /// </summary>
            public TalraLio.Services.Common.Interfaces.IHubService GetInstance() => throw new InvalidOperationException("No hub service in these tests.");

            public void Reset() { }

            public void Close() { }
        }

        private sealed class FolderPathManager : IDBPathManager
        {
            private readonly string _file;

            public FolderPathManager(string file) { _file = file; }

            public string GetDataSourcePath() => _file;

            /// <summary>
            /// The flag is ignored; the constructor has already created the folder.
            /// </summary>
            public string GetDataSourcePath(bool createDirectoryIfMissing) => _file;

            public bool DoesDataSourceExist() => File.Exists(_file);
        }

        private sealed class FixedKeyManager : IDatabaseKeyManager
        {
            /// <summary>
            /// Always the same key whatever replaceIfExists says, so the database opens with one
            /// key on every connection.
            /// </summary>
            public string GetKey(bool replaceIfExists) => "test-key";
        }

        private sealed class NoNotificationQueue : INotificationQueue
        {
            public void Queue(ITransactionalUpdate update) { }

            public void Start() { }

            public void Stop() { }
        }

        private sealed class NoEventDispatcher : IEventDispatcher
        {
            public void EnqueueAddEvent<T>(T model) where T : class, DataModel.IModel { }

            public void EnqueueUpdateEvent<T>(T oldModel, T newModel) where T : class, DataModel.IModel { }

            public void EnqueueDeleteEvent<T>(T model) where T : class, DataModel.IModel { }

            public void Fire(UpdateType updateType) { }
        }
    }

    /// <summary>
    /// One LocalCacheFixture, and so one database, serves every test in this class, so each test
    /// uses new ids to stay apart from the others' rows.
    /// </summary>
    public class ClientApiTests : IClassFixture<LocalCacheFixture>
    {
        /// <summary>
        /// Starts at the current UTC ticks; Interlocked.Increment in NextTimestamp makes each value
        /// unique and strictly increasing, even across threads.
        /// </summary>
        private static long _lastTimestamp = DateTime.UtcNow.Ticks;
        private readonly IUnitOfWorkProvider _unitOfWorkProvider;
        private readonly IUnityContainer _container;

        public ClientApiTests(LocalCacheFixture cache)
        {
            _unitOfWorkProvider = cache.UnitOfWorkProvider;
            _container = cache.Container;
        }

        [Fact]
        public void TaskCreatedThroughTheTaskWorkerIsReadBackFromTheLocalCache()
        {
            // The client API as an application takes it: through its ApiContainer.
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            // A worker from the factory has no session, so it is given the one the fixture
            // registered; the no-user test shows Create failing without it.
            var taskWorker = api.Resolve<IWorkerFactory>().CreateWorker<ITaskWorker>();
            taskWorker.SessionInfo = _container.Resolve<ISessionInfo>();
            var workflow = new ApiModel.Workflow { Id = Guid.NewGuid(), Name = "Typing" };
            // The workflow carries one step marked initial, and Create is given it.
            workflow.WorkflowSteps.Add(new ApiModel.WorkflowStep { StepId = Guid.NewGuid(), WorkflowId = workflow.Id, IsInitial = true });
            var priority = new ApiModel.Priority { Id = Guid.NewGuid(), DisplayName = "Normal" };

            // Create returns the API model of the new task; its Id is used to read the task back
            // both through the worker and straight from the cache.
            var created = taskWorker.Create(TaskType.Dictation, workflow, priority);

            var readBack = taskWorker.RetrieveById(created.Id);
            Assert.NotNull(readBack);
            Assert.Equal(created.Id, readBack.Id);
            // Reads pass false here; the tests that add rows pass true and call Save.
            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                var stored = unitOfWork.GetRepository<DataModel.Task>().GetById(created.Id);
                // A new task waits in the cache to be sent: created locally, pending.
                Assert.Equal((int)DataModel.SyncAction.Create, stored.SyncAction);
                Assert.Equal((int)DataModel.SyncStatus.Pending, stored.SyncStatus);
                // The author stored is the session's user, SignedInSession.User.
                Assert.Equal(SignedInSession.User, stored.Author);
                Assert.Equal(workflow.Id, stored.Workflow);
            }
        }

        [Fact]
        public void SyncMessageIsAppliedToTheLocalCache()
        {
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            var worker = api.Resolve<ISyncDataWorker>();
            var textId = Guid.NewGuid();
            // One language text, sent for the session's user with a timestamp newer than any
            // before.
            var message = new SyncMessage
            {
                Id = 1,
                Header = new SyncHeader { UserGuid = SignedInSession.User, MaxTimestamp = NextTimestamp(), SyncTime = DateTimeOffset.UtcNow },
                Data = new SyncData { LanguagesText = { new LanguagesTextResponse { Guid = textId, Locale = 0, Text = "Urgent" } } }
            };

            worker.ProcessSyncMessage(message, _container.Resolve<ISessionInfo>().UserInfo);

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                var text = unitOfWork.GetRepository<DataModel.LanguageText>().GetAll().Single(t => t.Id == textId);
                Assert.Equal("Urgent", text.Text);
            }
            // After applying, the timestamp the sync handler keeps equals the message's
            // MaxTimestamp.
            Assert.Equal(message.Header.MaxTimestamp, _container.Resolve<ISyncUpdateHandler>().GetExistingTimestamps().Timestamp);
        }

        [Fact]
        public void SyncMessageNotNewerThanTheCacheIsNotApplied()
        {
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            var worker = api.Resolve<ISyncDataWorker>();
            var user = _container.Resolve<ISessionInfo>().UserInfo;
            var textId = Guid.NewGuid();
            // Both messages carry this one timestamp, so the second is not newer than what the
            // cache already holds.
            var timestamp = NextTimestamp();
            worker.ProcessSyncMessage(TextMessage(textId, "First", timestamp), user);

            // Same timestamp again, with other content: already applied, so the cache keeps what it has.
            worker.ProcessSyncMessage(TextMessage(textId, "Second", timestamp), user);

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                Assert.Equal("First", unitOfWork.GetRepository<DataModel.LanguageText>().GetAll().Single(t => t.Id == textId).Text);
            }
        }

        [Fact]
        public void SyncedTaskAlreadyInTheCacheIsUpdatedAndKeepsItsETag()
        {
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            var worker = api.Resolve<ISyncDataWorker>();
            var user = _container.Resolve<ISessionInfo>().UserInfo;
            var taskId = Guid.NewGuid();
            // The first push creates the task in the cache with ETag etag-1.
            worker.ProcessSyncMessage(TaskMessage(taskId, "First", "etag-1", user), user);

            // The server's next push of the task carries no ETag: the cached task is updated and keeps its own.
            worker.ProcessSyncMessage(TaskMessage(taskId, "Second", null, user), user);

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                var stored = unitOfWork.GetRepository<DataModel.Task>().GetById(taskId);
                // The title comes from the second push, while the ETag stays from the first.
                Assert.Equal("Second", stored.Title);
                Assert.Equal("etag-1", stored.ETag);
            }
        }

        [Fact]
        public void PushOfTheCopyALocalEditWasMadeFromDoesNotDropTheEditWaitingForUpload()
        {
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            var worker = api.Resolve<ISyncDataWorker>();
            var taskWorker = api.Resolve<IWorkerFactory>().CreateWorker<ITaskWorker>();
            taskWorker.SessionInfo = _container.Resolve<ISessionInfo>();
            var user = taskWorker.SessionInfo.UserInfo;
            var taskId = Guid.NewGuid();
            // The task arrives through sync with ETag etag-1, as if pushed by the server.
            worker.ProcessSyncMessage(TaskMessage(taskId, "Letter", "etag-1", user), user);

            // Edited locally; the server's push of the task as it was comes in before the edit's upload runs.
            var task = taskWorker.RetrieveById(taskId);
            task.Title = "Letter, typed";
            // Updating through the worker marks the task as waiting for upload with
            // SyncAction.Update, which the last assertion checks survives.
            taskWorker.Update(task);
            // The same content and ETag arrive again with a newer timestamp, because TaskMessage
            // takes a fresh one each call.
            worker.ProcessSyncMessage(TaskMessage(taskId, "Letter", "etag-1", user), user);

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                var stored = unitOfWork.GetRepository<DataModel.Task>().GetById(taskId);
                Assert.Equal("Letter, typed", stored.Title);
                Assert.Equal((int)DataModel.SyncAction.Update, stored.SyncAction);
            }
        }

        [Fact]
        public void SyncUpdatesNotificationsDoNotSendATaskAnotherUnitOfWorkHasNotSaved()
        {
            // Each transactional update's dispatcher, as the API's container makes it (this fixture silences IEventDispatcher).
            var heard = new List<Guid>();
            // Subscribe returns a handle that the using block disposes. Its filter accepts every
            // event, and the handler records the ids of added tasks.
            var notifications = _container.Resolve<TalraLio.Client.API.Common.Events.INotificationService>();
            using (notifications.Subscribe<ModelsAddedEvent<DataModel.Task>, ModelsAddedEventArgs<DataModel.Task>>(e => heard.AddRange(e.ModelsAdded.Select(t => t.Id)), e => true))
            {
                // Each update is given an EventDispatcher resolved as the concrete class, not
                // through the IEventDispatcher interface the fixture replaced with a no-op.
                var creating = new EFTransactionalUpdate(_container.Resolve<EventDispatcher>());
                var sync = new TransactionalUpdate(_container.Resolve<EventDispatcher>());
                var task = new DataModel.Task { Id = Guid.NewGuid() };
                // The task is queued as added only on the creating update; nothing is committed
                // yet.
                creating.ModelAdded(task);

                // The notification queue sends a saved sync update while a task is being created (queued, not saved).
                sync.Commit();
                // Committing the other update must deliver nothing for the task still pending
                // elsewhere.
                Assert.Empty(heard);
                creating.Commit();
                // Only the creating update's own commit delivers the task, exactly once.
                Assert.Equal(new[] { task.Id }, heard);
            }
        }

        [Fact]
        public void TaskIsNotCreatedWithoutASignedInUser()
        {
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            var taskWorker = api.Resolve<IWorkerFactory>().CreateWorker<ITaskWorker>();
            var workflow = new ApiModel.Workflow { Id = Guid.NewGuid() };
            workflow.WorkflowSteps.Add(new ApiModel.WorkflowStep { StepId = Guid.NewGuid(), WorkflowId = workflow.Id, IsInitial = true });

            // No SessionInfo is set on this worker, so Create throws ApiException carrying
            // ST_NO_USER_SESSION.
            var error = Assert.Throws<TalraLio.Client.API.ApiException>(() => taskWorker.Create(TaskType.Dictation, workflow, new ApiModel.Priority { Id = Guid.NewGuid() }));

            Assert.Equal(TalraLio.Core.ErrorCode.ST_NO_USER_SESSION, error.ErrorCode);
        }

        // Healthcare ambient import: the task an ambient session opens (068 publishes TaskType.Ambient, the
        // task page creates a task of that type) is one the REST task service is asked to create.
        [Fact]
        public void AmbientTaskIsCreatedAsAGeneralTaskOnTheRestService()
        {
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            var mapper = api.Resolve<TalraLio.Client.API.Services.Wrappers.Rest.Mapping.TaskCreateRequestMapper>();

            // Only the task type and title are set on the creation parameters given to the REST
            // request mapper.
            var request = mapper.Map(new TalraLio.Services.Common.Model.TaskCreationParams { TaskType = TaskType.Ambient, Title = "Ambient" });

            // An ambient task maps to the REST service's GeneralTask type.
            Assert.Equal(TalraLio.Rest.Client.Tasks.Models.Task.Enums.TaskType.GeneralTask, request.Type);
        }

        [Fact]
        public void TheDeadlineServiceThatTheTaskPageAsksForReachesItsWorker()
        {
            // The task page's default deadline rule set handler takes IDeadlineService from the session's service factory.
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            // The service is made by the client service factory for the fixture's signed-in
            // session, as the task page asks for it.
            var deadlines = api.Resolve<TalraLio.Client.API.Services.Interfaces.IClientServiceFactory>()
                .CreateService<TalraLio.Client.API.Services.Interfaces.IDeadlineService>(_container.Resolve<ISessionInfo>());

            // No hub here: the worker reports the failed call as an ApiException.
            Assert.Throws<TalraLio.Client.API.ApiException>(() => deadlines.GetDefaultRuleSet());
        }

        /// <summary>Each message of these tests is newer than every one before it.</summary>
        private static long NextTimestamp() => System.Threading.Interlocked.Increment(ref _lastTimestamp);

        /// <summary>
        /// Unlike TaskMessage, this takes the timestamp from the caller, so two messages can share
        /// one.
        /// </summary>
        private static SyncMessage TextMessage(Guid textId, string text, long timestamp)
        {
            return new SyncMessage
            {
                Id = 1,
                Header = new SyncHeader { UserGuid = SignedInSession.User, MaxTimestamp = timestamp, SyncTime = DateTimeOffset.UtcNow },
                Data = new SyncData { LanguagesText = { new LanguagesTextResponse { Guid = textId, Locale = 0, Text = text } } }
            };
        }

        /// <summary>
        /// Builds a push of one task for the given user, with a fresh timestamp from NextTimestamp
        /// each call.
        /// </summary>
        private static SyncMessage TaskMessage(Guid taskId, string title, string etag, TalraLio.Client.API.Comms.Session.UserInfo user)
        {
            return new SyncMessage
            {
                Id = 1,
                Header = new SyncHeader { UserGuid = user.UserId, MaxTimestamp = NextTimestamp(), SyncTime = DateTimeOffset.UtcNow },
                Data = new SyncData
                {
                    Tasks =
                    {
                        new TaskResponse
                        {
                            // CompanyId.Value needs the user to have a company id, which
                            // SignedInSession always sets. CustomAttributes is an empty
                            // dictionary, not null.
                            TaskGuid = taskId, Title = title, ETag = etag, Author = user.UserId, CompanyGuid = user.CompanyId.Value,
                            CustomAttributes = new Dictionary<string, string>(), ClientCreationDate = DateTimeOffset.UtcNow
                        }
                    }
                }
            };
        }

        /// <summary>An upload whose request got no answer (the communication error of 018's file processor and REST calls)
        /// leaves its job to be tried again, not the task failed.</summary>
        [Fact]
        public void An_upload_that_got_no_answer_from_the_server_is_tried_again()
        {
            // GetUninitializedObject makes the processor without running any constructor, so its
            // fields hold default values; the test relies on IsErrorFatal not needing them.
            var processor = (TalraLio.Client.API.Replication.RestTaskUploadProcessor)System.Runtime.Serialization.FormatterServices
                .GetUninitializedObject(typeof(TalraLio.Client.API.Replication.RestTaskUploadProcessor));

            // CommunicationError is not fatal, so the job stays to be tried again.
            Assert.False(processor.IsErrorFatal(TalraLio.Core.ErrorCode.CommunicationError));
        }

        /// <summary>An open (locked) task that is edited and saved in the cache stays open.</summary>
        [Fact]
        public void An_open_task_saved_in_the_cache_stays_open()
        {
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            var taskWorker = api.Resolve<IWorkerFactory>().CreateWorker<ITaskWorker>();
            taskWorker.SessionInfo = _container.Resolve<ISessionInfo>();
            var user = taskWorker.SessionInfo.UserInfo;
            var taskId = Guid.NewGuid();
            var message = TaskMessage(taskId, "Letter", "etag-1", user);
            ((TaskResponse)message.Data.Tasks.Single()).Open = true;
            // The task is cached through sync as open, with ETag etag-1, before it is edited.
            api.Resolve<ISyncDataWorker>().ProcessSyncMessage(message, user);

            var task = taskWorker.RetrieveById(taskId);
            task.Title = "Letter, typed";
            taskWorker.Update(task);

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                // The Open flag survives the worker's Update.
                Assert.True(unitOfWork.GetRepository<DataModel.Task>().GetById(taskId).Open);
            }
        }

        /// <summary>A form control's list of values goes into the export, so an import gets it back.</summary>
        [Fact]
        public void An_exported_form_control_keeps_its_data_values()
        {
            // The form control converter is built with its property converter and checked by a
            // round trip: export model and back.
            var converter = new TalraLio.Client.API.Converters.ExportFormControlConverter(new TalraLio.Client.API.Converters.ExportFormControlPropertyConverter());
            // An empty property list and exactly one data value.
            var control = new ApiModel.FormControl { Properties = new List<ApiModel.FormControlProperty>(), DataValues = new List<ApiModel.DataValue> { new ApiModel.DataValue() } };

            // The one data value survives the round trip.
            Assert.Single(converter.ToApiModel(converter.ToExportModel(control)).DataValues);
        }

        /// <summary>The download manager records the path a download returned (absolute) for the file whose
        /// relative path the download stored: the file just downloaded stays.</summary>
        [Fact]
        public void The_path_of_a_downloaded_file_recorded_after_the_download_keeps_the_file()
        {
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            var workers = api.Resolve<IWorkerFactory>();
            var fileId = AddDictationFile(workers);
            var paths = workers.CreateWorker<TalraLio.Client.API.Services.Workers.IFileWorkerPathManager>();
            // Asks the path manager where the dictation file of the created task would be stored
            // for the session's user name, then writes a file there.
            var downloaded = paths.GetFilepath("jsmith", fileId, 1);
            File.WriteAllText(downloaded, "audio");

            // The absolute path the download returned is recorded for that file id.
            paths.UpdateFilePath(downloaded, fileId);

            Assert.True(File.Exists(downloaded));
            // The file is removed here because it may lie outside the fixture's folder.
            File.Delete(downloaded);
        }

        /// <summary>A synced task with no company (an empty company id) is no company restriction, as for folders.</summary>
        [Fact]
        public void A_synced_task_with_no_company_reaches_the_client()
        {
            // The validator is given only a logger; it checks a sync payload against the session's
            // user.
            var validator = new TalraLio.Client.API.Synchronisation.SignalR.SyncMessageValidator(new TalraLio.Client.API.Logging.Logger(TalraLio.Client.Logging.Logger.Log));
            // The task response sets no company id.
            var data = new SyncData { Tasks = { new TaskResponse { TaskGuid = Guid.NewGuid(), Title = "Letter" } } };

            validator.ValidateSyncData(data, _container.Resolve<ISessionInfo>().UserInfo);

            // Validation keeps the task in the payload.
            Assert.Single(data.Tasks);
        }

        /// <summary>With the server unreachable (nothing listens at the test's gateway) a cached form template is read.</summary>
        [Fact]
        public async System.Threading.Tasks.Task A_cached_form_template_is_read_when_the_server_cannot_be_reached()
        {
            var api = new TalraLio.Client.API.ApiContainer(new TalraLio.Client.API.ClientApplication(TalraLioApplication.Hub));
            var templateId = Guid.NewGuid();
            // The template is written and saved first, so it is already in the cache when the
            // worker is asked for it.
            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(true))
            {
                unitOfWork.GetRepository<DataModel.FormTemplate>().Add(new DataModel.FormTemplate { Id = templateId, FormTemplateName = "Letter" });
                unitOfWork.Save();
            }

            // The worker, resolved from the API container, is awaited and must return the cached
            // row for this id.
            var template = await api.Resolve<IWorkerFactory>().CreateWorker<IFormTemplateDataWorker>().GetFormTemplate(templateId);

            Assert.Equal(templateId, template.Id);
        }

        /// <summary>Paging with no query parameters of its own, where a page comes back empty while the server's total
        /// says more (rows deleted between the requests): the paging ends with what came.</summary>
        [Fact]
        public void Paging_without_parameters_ends_at_an_empty_page_below_the_total()
        {
            // Counts the page requests, to tell the first from the later ones and to stop a loop.
            var calls = 0;
            var all = new PagingWorker().GetAll(q =>
            {
                // A page asked for again and again never ends: stop it here.
                if (++calls > 10) throw new InvalidOperationException("The same page was asked for again and again.");
                var response = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() };
                // The server's total is 3, but only two rows ever come back.
                response.Headers.Add("X-Total-Count", "3");
                // The first call returns two rows; every later call returns an empty page.
                ICollection<string> page = calls == 1 ? new List<string> { "a", "b" } : new List<string>();
                return System.Threading.Tasks.Task.FromResult<Refit.IApiResponse<ICollection<string>>>(new Refit.ApiResponse<ICollection<string>>(response, page, new Refit.RefitSettings()));
            });

            // The result holds just the two rows the first page brought.
            Assert.Equal(new[] { "a", "b" }, all);
        }

        private sealed class PagingWorker : TalraLio.Client.API.Services.Workers.WorkerBase<DataModel.FormTemplate, ApiModel.FormTemplate>
        {
            /// <summary>
            /// Both constructor dependencies are null; only the base class's paging helper is used.
            /// </summary>
            public PagingWorker() : base(null, null) { }

            /// <summary>
            /// The async paging helper is waited on synchronously so the test gets a plain list.
            /// </summary>
            public List<string> GetAll(Func<TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters, System.Threading.Tasks.Task<Refit.IApiResponse<ICollection<string>>>> call) =>
                GetAllPagedResults(call, null, new TalraLio.Client.API.Logging.Logger(TalraLio.Client.Logging.Logger.Log)).GetAwaiter().GetResult();
        }

        private Guid AddDictationFile(IWorkerFactory workers)
        {
            var taskWorker = workers.CreateWorker<ITaskWorker>();
            taskWorker.SessionInfo = _container.Resolve<ISessionInfo>();
            var workflow = new ApiModel.Workflow { Id = Guid.NewGuid(), Name = "Typing" };
            workflow.WorkflowSteps.Add(new ApiModel.WorkflowStep { StepId = Guid.NewGuid(), WorkflowId = workflow.Id, IsInitial = true });
            var task = taskWorker.Create(TaskType.Dictation, workflow, new ApiModel.Priority { Id = Guid.NewGuid(), DisplayName = "Normal" });
            var fileId = Guid.NewGuid();
            // A dictation file row is added for the created task and saved, so the path manager
            // can find the file by its id.
            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(true))
            {
                unitOfWork.GetRepository<DataModel.TaskFile>().Add(new DataModel.TaskFile { Id = fileId, TaskId = task.Id, Type = TalraLio.Client.API.TaskFileType.Dictation });
                unitOfWork.Save();
            }
            return fileId;
        }

        /// <summary>A signed-in user of the Hub application.</summary>
        internal sealed class SignedInSession : ISessionInfo
        {
            /// <summary>
            /// Static, so every SignedInSession instance and every message built from
            /// SignedInSession.User shares one user id for the whole process.
            /// </summary>
            public static readonly Guid User = Guid.NewGuid();

            /// <summary>
            /// Always the Active state, so workers treat the session as signed in.
            /// </summary>
            public State State => State.Active;
            public Guid SessionId { get; set; } = Guid.NewGuid();
            /// <summary>
            /// CompanyId is set because TaskMessage reads CompanyId.Value.
            /// </summary>
            public TalraLio.Client.API.Comms.Session.UserInfo UserInfo { get; } =
                new TalraLio.Client.API.Comms.Session.UserInfo { UserId = User, UserName = "jsmith", DisplayName = "J Smith", CompanyId = Guid.NewGuid(), Locale = 2057 };
            /// <summary>
            /// The list of licence states is empty.
            /// </summary>
            public IReadOnlyCollection<ApiModel.ClientApplicationLicenceState> LicenceStates { get; } = new List<ApiModel.ClientApplicationLicenceState>();
            public TalraLioApplication Application => TalraLioApplication.Hub;
        }
    }
}
