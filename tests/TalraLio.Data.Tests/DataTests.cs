/*
 * Runs the local cache's data layer against a real SQLite file: the project's initialiser creating
 * and migrating it, downgrade scripts from the EF migrations, writes and reads through the unit of
 * work and the sync unit of work, the connection manager after a failed open, and the lock file
 * manager. Every connection comes from CreateConnectionProvider, which ties the test's file path,
 * a constant key and the assembly's config file together, so a database written by one step can be
 * opened by the next. Older caches are made by scripting an update down to an earlier migration
 * and running that SQL, then initialising again to bring them up to date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.IO;
using System.Linq;
using System.Threading;
using AutoMapper;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Common.Databases;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Connection;
using TalraLio.Client.API.Data.Cryptography;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Initialisation;
using TalraLio.Client.API.Data.Migrations;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Data.Query;
using TalraLio.Client.API.Data.Wrappers;
using System.Data.Entity;
using System.Globalization;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.Common.Configuration;
using Xunit;
using File = System.IO.File;

namespace TalraLio.Data.Tests
{
    /// <summary>
    /// The local cache as the client opens it: the "ClientContext" connection string of the config file (provider
    /// Devart.Data.SQLite), a SQLite file in a temporary folder, the project's own initialiser and unit of work.
    /// </summary>
    public class DataTests : IDisposable
    {
        /// <summary>
        /// The migration just before LastMigrationId; updating down to it undoes only the last one.
        /// </summary>
        private const string PreviousMigrationId = "202510020655543_RemoveFailedLocalLoginAttempts";
        private const string LastMigrationId = "202606100812576_AddSyncErrorMessageToTask";
        /// <summary>
        /// A target that predates the form routing rule tables, so a downgrade to it drops them.
        /// </summary>
        private const string BeforeRoutingRulesMigrationId = "202405204516793_AddSizeAndSpaceColumnsToFormControlsTable";

        /// <summary>
        /// xUnit builds a new instance for every test, so each test has its own folder and cache
        /// file.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "TalraLio.Data.Tests", Guid.NewGuid().ToString("N"));
        private readonly string _file;

        public DataTests()
        {
            Directory.CreateDirectory(_folder);
            _file = Path.Combine(_folder, "ClientCache.db");
        }

        public void Dispose()
        {
            // Pooled connections can keep the file open; clearing them first lets the folder be
            // deleted, and an IOException that still occurs is ignored so clean-up never fails a
            // test.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void InitialiserCreatesNewDatabaseAtLatestMigration()
        {
            InitialiseThroughProject();

            Assert.True(File.Exists(_file));
            // No pending migrations means the database's history lists every migration in the
            // assembly.
            Assert.Empty(PendingMigrations());
            // The seeder's root folder is there too.
            using (var context = new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true))
            {
                // Find looks the seeded folder up by its primary key.
                Assert.NotNull(context.GetSet<Folder>().Find(TalraLio.NetCommon.PelriRo.Folders.Local));
            }
        }

        [Fact]
        public void InitialiserMigratesOlderDatabaseToLatestMigration()
        {
            // A cache left by the release before the last migration: created, then taken back one migration
            // (AddSyncErrorMessageToTask's Down) by a script of the same migrations SQL generator.
            InitialiseThroughProject();
            // A null source scripts from the database's current state down to the target without
            // applying anything; ExecuteScript then runs that SQL.
            var script = new MigratorScriptingDecorator(new DbMigrator(NewConfiguration())).ScriptUpdate(null, PreviousMigrationId);
            ExecuteScript(script);
            // Exactly the last migration is pending again, and the column it adds is gone from
            // Tasks.
            Assert.Equal(new[] { LastMigrationId }, PendingMigrations().ToArray());
            Assert.DoesNotContain("SyncErrorMessage", TaskColumns());

            // The second initialisation must apply the pending migration to the existing file.
            InitialiseThroughProject();

            Assert.Empty(PendingMigrations());
            Assert.Contains("SyncErrorMessage", TaskColumns());
        }

        [Fact]
        public void DowngradeDropsRoutingRuleDepartmentsBeforeTheirRules()
        {
            // Taken back to the release before form routing rules: the departments table holds the
            // foreign key to the rules table, so it goes first.
            InitialiseThroughProject();
            var script = new MigratorScriptingDecorator(new DbMigrator(NewConfiguration())).ScriptUpdate(null, BeforeRoutingRulesMigrationId);

            // IndexOf gives -1 when a statement is absent: departments >= 0 requires the
            // departments drop, and departments < rules fails both when the rules table is dropped
            // first and when its drop is missing (-1).
            var departments = script.IndexOf("DROP TABLE \"FormRoutingRuleDepartments\"", StringComparison.Ordinal);
            var rules = script.IndexOf("DROP TABLE \"FormRoutingRules\"", StringComparison.Ordinal);
            Assert.True(departments >= 0 && departments < rules);
        }

        [Fact]
        public void CacheMigratedAcrossRoutingRulesStoresAndReadsBackFormRoutingRule()
        {
            // A cache from the release before form routing rules, brought up to date by the migrations.
            InitialiseThroughProject();
            // Down to before the routing rules and back up by initialising, so those tables come
            // from the Up migrations rather than from a fresh create.
            ExecuteScript(new MigratorScriptingDecorator(new DbMigrator(NewConfiguration())).ScriptUpdate(null, BeforeRoutingRulesMigrationId));
            InitialiseThroughProject();
            var ruleId = Guid.NewGuid();
            var form = new Form { Id = Guid.NewGuid(), InstanceId = Guid.NewGuid(), Version = 1, FormName = "Referral" };
            // The rule and its department are added as part of the form's graph, so one
            // SaveChanges writes all three rows.
            form.RoutingRules = new List<FormRoutingRule>
            {
                new FormRoutingRule
                {
                    Id = ruleId, FormVersionId = form.InstanceId, TargetWorkflowId = Guid.NewGuid(), FieldConditions = "Urgent", Order = 1,
                    Departments = new List<FormRoutingRuleDepartment> { new FormRoutingRuleDepartment { RoutingRuleId = ruleId, DepartmentId = Guid.NewGuid() } }
                }
            };

            using (var context = new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true))
            {
                context.GetSet<Form>().Add(form);
                context.SaveChanges();
            }

            using (var context = new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true))
            {
                // A new context reads from the file rather than from entities tracked by the
                // writing one; the Include path loads each rule together with its departments.
                var rule = context.GetSet<Form>().Include(f => f.RoutingRules.Select(r => r.Departments)).Single(f => f.InstanceId == form.InstanceId).RoutingRules.Single();
                Assert.Equal("Urgent", rule.FieldConditions);
                Assert.Single(rule.Departments);
            }
        }

        [Fact]
        public void RepositoryStoresAndReadsBackTaskThroughUnitOfWork()
        {
            InitialiseThroughProject();
            // The AutoMapper configuration maps only Task onto Task; Task here is the cache's
            // entity, since System.Threading.Tasks is not imported.
            var unitOfWorkProvider = new UnitOfWorkProvider(
                new DatabaseContextProvider(),
                CreateConnectionProvider(),
                new TransactionalUpdateFactory(() => new RecordingEventDispatcher()),
                new TalraLio.Client.API.Logging.Logger(TalraLio.Client.Logging.Logger.Log),
                new MapperConfiguration(c => c.CreateMap<Task, Task>()).CreateMapper());
            var task = new Task { Id = Guid.NewGuid(), Title = "Letter to Mr Smith", Author = Guid.NewGuid(), Length = 42000, Timestamp = new DateTime(2026, 3, 4, 10, 30, 0) };

            using (var unitOfWork = unitOfWorkProvider.GetUnitOfWork(true))
            {
                unitOfWork.GetRepository<Task>().Add(task);
                unitOfWork.Save();
            }

            // A separate unit of work reads the task back after the first one was saved and
            // disposed.
            using (var unitOfWork = unitOfWorkProvider.GetUnitOfWork(false))
            {
                var stored = unitOfWork.GetRepository<Task>().GetById(task.Id);
                Assert.NotNull(stored);
                Assert.Equal("Letter to Mr Smith", stored.Title);
                Assert.Equal(task.Author, stored.Author);
                Assert.Equal(42000, stored.Length);
            }
        }

        [Fact]
        public void SyncUnitOfWorkWritesTaskThroughGeneratedSqliteCommands()
        {
            InitialiseThroughProject();
            // Commands are built from entity metadata gathered by reflection and turned into
            // SQLite statements by SqLiteCommandGenerator.
            var commandFactory = new DatabaseCommandFactory(
                new EntityMetadataFactory(new EntityMetadataProvider(new ReflectionWrapper())), new SqLiteCommandGenerator());
            var syncProvider = new SyncUnitOfWorkProvider(
                commandFactory,
                new TransactionalUpdateFactory(() => new RecordingEventDispatcher()),
                new TalraLio.Client.API.Common.Wrappers.DateTimeWrapper(),
                new RecordingNotificationQueue());
            var task = new Task { Id = Guid.NewGuid(), Title = "Synced dictation", Author = Guid.NewGuid(), Length = 1200 };
            // The custom attribute is a child row; reading it back checks that the sync path
            // stored the collection as well as the task.
            task.CustomAttributes.Add(new TaskCustomAttribute { TaskId = task.Id, Name = "Matter", Value = "M-1001" });

            using (var unitOfWork = syncProvider.GetUnitOfWork(new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true)))
            {
                unitOfWork.GetRepository<Task>().Add(task);
                unitOfWork.Save();
            }

            using (var context = new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true))
            {
                // A fresh EF context reads what the sync path wrote, including the attributes.
                var stored = context.GetSet<Task>().Include(t => t.CustomAttributes).Single(t => t.Id == task.Id);
                Assert.Equal("Synced dictation", stored.Title);
                Assert.Equal("M-1001", stored.CustomAttributes.Single(a => a.Name == "Matter").Value);
            }
        }

        [Fact]
        public void ConnectionManagerOpensNewConnectionAfterFailedOpen()
        {
            // The cache folder is missing at the first read (database unavailable) and there at the second.
            var file = Path.Combine(_folder, "later", "ClientCache.db");
            // The path's folder does not exist yet, and FolderPathManager ignores
            // createDirectoryIfMissing, so nothing creates it.
            var manager = new DatabaseConnectionManager(CreateConnectionProvider(file));

            Assert.ThrowsAny<Exception>(() => manager.Connection);
            Directory.CreateDirectory(Path.GetDirectoryName(file));

            // The second access must open a new connection rather than keep the failed one.
            Assert.Equal(ConnectionState.Open, manager.Connection.State);
            // Releasing closes the connection so Dispose can delete the folder.
            manager.ReleaseConnection();
        }

        [Fact]
        public void SyncUnitOfWorkReleasesWriterLockWhenTransactionCannotBegin()
        {
            var syncProvider = new SyncUnitOfWorkProvider(
                new DatabaseCommandFactory(new EntityMetadataFactory(new EntityMetadataProvider(new ReflectionWrapper())), new SqLiteCommandGenerator()),
                new TransactionalUpdateFactory(() => new RecordingEventDispatcher()),
                new TalraLio.Client.API.Common.Wrappers.DateTimeWrapper(),
                new RecordingNotificationQueue());
            // A damaged cache file: the database cannot be used.
            File.WriteAllText(_file, "not a database");

            Assert.ThrowsAny<Exception>(() =>
            {
                using (syncProvider.GetUnitOfWork(new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true))) { }
            });

            // Another writer (here another thread) gets the shared lock.
            var free = false;
            // Monitor locks are re-entrant for the thread that holds them, so the check must run
            // on another thread; on the test thread TryEnter would succeed even if the lock were
            // still held.
            var writer = new Thread(() =>
            {
                // Waits up to five seconds for the shared writer lock; false means the failed unit
                // of work kept it.
                free = Monitor.TryEnter(UnitOfWork._lockObject, 5000);
                if (free)
                {
                    Monitor.Exit(UnitOfWork._lockObject);
                }
            });
            writer.Start();
            // Join makes the thread's write to free visible here.
            writer.Join();
            Assert.True(free);
        }

        [Fact]
        public void LockTakenOverFromLongerMachineNameHoldsOnlyTheNewLock()
        {
            // An expired lock written by a machine with a longer name than this one.
            var lockFile = _file + DatabaseLockFileManager.LocalCacheLockExtension;
            // Line one is a machine name longer than this one's, line two a UTC time an hour old.
            File.WriteAllText(lockFile, Environment.MachineName + "-OLD-LAPTOP" + Environment.NewLine
                                        + DateTime.UtcNow.AddHours(-1).ToString(CultureInfo.InvariantCulture));
            var manager = CreateLockFileManager(new TaskFactoryEx());

            // CreateLock must take over the old lock and return true.
            Assert.True(manager.CreateLock());

            var lines = File.ReadAllLines(lockFile);
            // The new content is shorter than the old, so line one must be exactly this machine's
            // name, with no leftover characters from the longer name.
            Assert.Equal(Environment.MachineName, lines[0]);
            // Parsing and formatting again in the invariant culture must give back the same text,
            // so the line holds one timestamp and nothing after it.
            Assert.Equal(lines[1], DateTime.Parse(lines[1], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            manager.DeleteLock();
        }

        [Fact]
        public void LockRefreshStartsAgainWhenLockIsTakenAfterRelease()
        {
            var taskFactory = new RecordingTaskFactory();
            var manager = CreateLockFileManager(taskFactory);

            Assert.True(manager.CreateLock());
            Assert.True(manager.DeleteLock());
            Assert.True(manager.CreateLock());

            // Each CreateLock starts a refresh task, including the one after DeleteLock, so two
            // starts are counted.
            Assert.Equal(2, taskFactory.Started);
            manager.DeleteLock();
        }

        /// <summary>
        /// Runs the project's initialiser; each call uses and disposes its own context.
        /// </summary>
        private void InitialiseThroughProject()
        {
            using (var context = new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true))
            {
                context.Initialise();
            }
        }

        /// <summary>
        /// Runs a whole generated migration script as one command on its own connection.
        /// </summary>
        private void ExecuteScript(string script)
        {
            using (var connection = CreateConnectionProvider().CreateDbConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = script;
                    command.ExecuteNonQuery();
                }
            }
        }

        private List<string> TaskColumns()
        {
            var columns = new List<string>();
            using (var connection = CreateConnectionProvider().CreateDbConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "PRAGMA table_info(Tasks)";
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            columns.Add(reader.GetString(1));
                        }
                    }
                }
            }

            return columns;
        }

        private IEnumerable<string> PendingMigrations()
        {
            // Compares the migrations in the assembly with the history recorded in the test's
            // database file.
            return new DbMigrator(NewConfiguration()).GetPendingMigrations();
        }

        /// <summary>
        /// TargetDatabase points the project's migrations configuration at the test file under the
        /// provider name Devart.Data.SQLite; the connection is created only to read its connection
        /// string.
        /// </summary>
        private Configuration NewConfiguration()
        {
            var connection = CreateConnectionProvider().CreateDbConnection();
            return new Configuration { TargetDatabase = new DbConnectionInfo(connection.ConnectionString, "Devart.Data.SQLite") };
        }

        private DbConnectionProvider CreateConnectionProvider(string file = null)
        {
            // The test assembly's config file, next to the assembly, supplies the connection
            // settings.
            var configFile = typeof(DataTests).Assembly.Location + ".config";
            // Every provider gets the same path and key, so a file written in one step opens in
            // the next.
            return new DbConnectionProvider(new FolderPathManager(file ?? _file), new FixedKeyManager(), new ConfigEditor(configFile), new DatabaseProvider());
        }

        private DatabaseLockFileManager CreateLockFileManager(ITaskFactory taskFactory)
        {
            // The token source factory is internal to the common part; its own one is taken.
            var tokenSources = Activator.CreateInstance(typeof(ITaskFactory).Assembly.GetType("TalraLio.Client.API.Common.Utility.CancellationTokenSourceFactory"), true);
            // Activator matches the constructor by the arguments' runtime types, so their count
            // and order must follow its parameter list.
            return (DatabaseLockFileManager)Activator.CreateInstance(typeof(DatabaseLockFileManager), new FolderPathManager(_file),
                new TalraLio.Client.API.Common.Wrappers.FileAccessor(), new TalraLio.Client.API.Common.Wrappers.EnvironmentWrapper(),
                new TalraLio.Client.API.Common.Wrappers.DateTimeWrapper(), new ConfigEditor(typeof(DataTests).Assembly.Location + ".config"),
                taskFactory, tokenSources, new TalraLio.Client.API.Logging.Logger(TalraLio.Client.Logging.Logger.Log));
        }

        /// <summary>
        /// Both overloads return the given path, so createDirectoryIfMissing has no effect, and
        /// DoesDataSourceExist checks only the file.
        /// </summary>
        private sealed class FolderPathManager : IDBPathManager
        {
            private readonly string _file;

            public FolderPathManager(string file) { _file = file; }

            public string GetDataSourcePath() => _file;

            public string GetDataSourcePath(bool createDirectoryIfMissing) => _file;

            public bool DoesDataSourceExist() => File.Exists(_file);
        }

        private sealed class FixedKeyManager : IDatabaseKeyManager
        {
            /// <summary>
            /// A constant key, so every connection opens the file the same way.
            /// </summary>
            public string GetKey(bool replaceIfExists) => "test-key";
        }

        /// <summary>Counts the refresh tasks asked for and runs none.</summary>
        private sealed class RecordingTaskFactory : ITaskFactory
        {
            /// <summary>
            /// The number of StartNew calls over both overloads; no action is run and null is
            /// returned as the task wrapper.
            /// </summary>
            public int Started;

            public ITaskWrapper StartNew(Action action, CancellationToken cancellationToken) { Started++; return null; }

            public ITaskWrapper StartNew(Action action, CancellationToken cancellationToken, System.Threading.Tasks.TaskCreationOptions taskCreationOptions, System.Threading.Tasks.TaskScheduler taskScheduler) { Started++; return null; }
        }

        /// <summary>
        /// Collects queued updates and never processes them; Start and Stop do nothing.
        /// </summary>
        private sealed class RecordingNotificationQueue : INotificationQueue
        {
            public readonly List<ITransactionalUpdate> Queued = new List<ITransactionalUpdate>();

            public void Queue(ITransactionalUpdate update) => Queued.Add(update);

            public void Start() { }

            public void Stop() { }
        }

        /// <summary>
        /// Keeps the models from add events only; updates, deletes and Fire do nothing.
        /// </summary>
        private sealed class RecordingEventDispatcher : IEventDispatcher
        {
            public readonly List<object> Added = new List<object>();

            public void EnqueueAddEvent<T>(T model) where T : class, IModel => Added.Add(model);

            public void EnqueueUpdateEvent<T>(T oldModel, T newModel) where T : class, IModel { }

            public void EnqueueDeleteEvent<T>(T model) where T : class, IModel { }

            public void Fire(UpdateType updateType) { }
        }
    }
}
