using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.IO;
using System.Linq;
using AutoMapper;
using TalraLio.Client.API.Common.Databases;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Connection;
using TalraLio.Client.API.Data.Cryptography;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Initialisation;
using TalraLio.Client.API.Data.Migrations;
using TalraLio.Client.API.Data.Query;
using TalraLio.Client.API.Data.Wrappers;
using System.Data.Entity;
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
        private const string PreviousMigrationId = "202510020655543_RemoveFailedLocalLoginAttempts";
        private const string LastMigrationId = "202606100812576_AddSyncErrorMessageToTask";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "TalraLio.Data.Tests", Guid.NewGuid().ToString("N"));
        private readonly string _file;

        public DataTests()
        {
            Directory.CreateDirectory(_folder);
            _file = Path.Combine(_folder, "ClientCache.db");
        }

        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void InitialiserCreatesNewDatabaseAtLatestMigration()
        {
            InitialiseThroughProject();

            Assert.True(File.Exists(_file));
            Assert.Empty(PendingMigrations());
            // The seeder's root folder is there too.
            using (var context = new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true))
            {
                Assert.NotNull(context.GetSet<Folder>().Find(TalraLio.NetCommon.PelriRo.Folders.Local));
            }
        }

        [Fact]
        public void InitialiserMigratesOlderDatabaseToLatestMigration()
        {
            // A cache left by the release before the last migration: created, then taken back one migration
            // (AddSyncErrorMessageToTask's Down) by a script of the same migrations SQL generator.
            InitialiseThroughProject();
            var script = new MigratorScriptingDecorator(new DbMigrator(NewConfiguration())).ScriptUpdate(null, PreviousMigrationId);
            ExecuteScript(script);
            Assert.Equal(new[] { LastMigrationId }, PendingMigrations().ToArray());
            Assert.DoesNotContain("SyncErrorMessage", TaskColumns());

            InitialiseThroughProject();

            Assert.Empty(PendingMigrations());
            Assert.Contains("SyncErrorMessage", TaskColumns());
        }

        [Fact]
        public void RepositoryStoresAndReadsBackTaskThroughUnitOfWork()
        {
            InitialiseThroughProject();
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
            var commandFactory = new DatabaseCommandFactory(
                new EntityMetadataFactory(new EntityMetadataProvider(new ReflectionWrapper())), new SqLiteCommandGenerator());
            var syncProvider = new SyncUnitOfWorkProvider(
                commandFactory,
                new TransactionalUpdateFactory(() => new RecordingEventDispatcher()),
                new TalraLio.Client.API.Common.Wrappers.DateTimeWrapper(),
                new RecordingNotificationQueue());
            var task = new Task { Id = Guid.NewGuid(), Title = "Synced dictation", Author = Guid.NewGuid(), Length = 1200 };
            task.CustomAttributes.Add(new TaskCustomAttribute { TaskId = task.Id, Name = "Matter", Value = "M-1001" });

            using (var unitOfWork = syncProvider.GetUnitOfWork(new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true)))
            {
                unitOfWork.GetRepository<Task>().Add(task);
                unitOfWork.Save();
            }

            using (var context = new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true))
            {
                var stored = context.GetSet<Task>().Include(t => t.CustomAttributes).Single(t => t.Id == task.Id);
                Assert.Equal("Synced dictation", stored.Title);
                Assert.Equal("M-1001", stored.CustomAttributes.Single(a => a.Name == "Matter").Value);
            }
        }

        private void InitialiseThroughProject()
        {
            using (var context = new DatabaseContextProvider().GetDbContext(CreateConnectionProvider().CreateDbConnection(), true))
            {
                context.Initialise();
            }
        }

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
            return new DbMigrator(NewConfiguration()).GetPendingMigrations();
        }

        private Configuration NewConfiguration()
        {
            var connection = CreateConnectionProvider().CreateDbConnection();
            return new Configuration { TargetDatabase = new DbConnectionInfo(connection.ConnectionString, "Devart.Data.SQLite") };
        }

        private DbConnectionProvider CreateConnectionProvider()
        {
            var configFile = typeof(DataTests).Assembly.Location + ".config";
            return new DbConnectionProvider(new FolderPathManager(_file), new FixedKeyManager(), new ConfigEditor(configFile), new DatabaseProvider());
        }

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
            public string GetKey(bool replaceIfExists) => "test-key";
        }

        private sealed class RecordingNotificationQueue : INotificationQueue
        {
            public readonly List<ITransactionalUpdate> Queued = new List<ITransactionalUpdate>();

            public void Queue(ITransactionalUpdate update) => Queued.Add(update);

            public void Start() { }

            public void Stop() { }
        }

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
