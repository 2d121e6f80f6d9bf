// Stand-in for Devart.Data.SQLite.SQLiteConnection (Devart dotConnect for SQLite): an ADO.NET connection
// that hands every call on to System.Data.SQLite. Devart's database encryption ("Password") has no
// counterpart in the served SQLite build: the key is left out and the file is stored unencrypted.
// Guids are stored as text (as the project's own migration SQL writes them). Devart pools connections unless
// "Pooling=false", so a pooled in-memory database ("Data Source=:memory:") outlives the connection that closes it and
// the next connection with the same connection string finds it: here it is a named shared-cache in-memory database,
// kept open for the process by one connection per connection string (System.Data.SQLite's pool holds its
// connections only weakly).
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using Inner = System.Data.SQLite;

namespace Devart.Data.SQLite
{
    /// <summary>
    /// Wraps a System.Data.SQLite connection. Setting ConnectionString keeps the given text and
    /// hands the inner connection a translated string: Password and Persist Security Info are
    /// dropped, BinaryGUID is false unless given, and a pooled ":memory:" source becomes the
    /// shared-cache URI of a keeper connection stored under the exact connection-string text, so
    /// strings that differ only in key order or spacing get separate databases. Open and Close
    /// raise StateChange only when the inner state actually changes. SQLiteTransaction hands
    /// commit, rollback and disposal to the inner transaction and reports this wrapper as its
    /// connection.
    /// </summary>
    public class SQLiteConnection : DbConnection, ICloneable
    {
        private static readonly ConcurrentDictionary<string, Inner.SQLiteConnection> PooledMemoryDatabases = new ConcurrentDictionary<string, Inner.SQLiteConnection>();
        private string _connectionString = string.Empty;

        public SQLiteConnection()
        {
            InnerConnection = new Inner.SQLiteConnection();
        }

        public SQLiteConnection(string connectionString) : this()
        {
            ConnectionString = connectionString;
        }

        internal Inner.SQLiteConnection InnerConnection { get; }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _connectionString = value ?? string.Empty;
                InnerConnection.ConnectionString = ToInnerConnectionString(_connectionString);
            }
        }

        /// <summary>The database file named by "Data Source" (null for an in-memory database).</summary>
        public string DataSourceFile
        {
            get { return GetDataSourceFile(_connectionString); }
        }

        internal static string GetDataSourceFile(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
            object value;
            if (!builder.TryGetValue("Data Source", out value) && !builder.TryGetValue("DataSource", out value))
            {
                return null;
            }

            var path = value as string;
            return string.IsNullOrEmpty(path) || path == ":memory:" ? null : path;
        }

        internal static string ToInnerConnectionString(string connectionString)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
            var target = new Inner.SQLiteConnectionStringBuilder();
            foreach (string key in source.Keys)
            {
                switch (key.ToLowerInvariant())
                {
                    case "password":
                    case "persist security info":
                        break;
                    default:
                        target[key] = source[key];
                        break;
                }
            }

            if (!target.ContainsKey("BinaryGUID"))
            {
                target.BinaryGUID = false;
            }

            object dataSource, pooling;
            if ((source.TryGetValue("Data Source", out dataSource) || source.TryGetValue("DataSource", out dataSource)) && ":memory:".Equals(dataSource) &&
                (!source.TryGetValue("Pooling", out pooling) || Convert.ToBoolean(pooling)))
            {
                target.Remove("Data Source");
                target.Remove("DataSource");
                target.FullUri = new Inner.SQLiteConnectionStringBuilder(PooledMemoryDatabases.GetOrAdd(connectionString, OpenMemoryDatabase).ConnectionString).FullUri;
            }

            return target.ConnectionString;
        }

        /// <summary>The pool's connection that keeps a pooled in-memory database for the process.</summary>
        private static Inner.SQLiteConnection OpenMemoryDatabase(string connectionString)
        {
            var keeper = new Inner.SQLiteConnection("FullUri=file:memory" + Guid.NewGuid().ToString("N") + "?mode=memory&cache=shared");
            keeper.Open();
            return keeper;
        }

        public override string Database => InnerConnection.Database;

        public override string DataSource => InnerConnection.DataSource;

        public override string ServerVersion => InnerConnection.ServerVersion;

        public override ConnectionState State => InnerConnection.State;

        public override int ConnectionTimeout => InnerConnection.ConnectionTimeout;

        protected override DbProviderFactory DbProviderFactory => SQLiteProviderFactory.Instance;

        public override void ChangeDatabase(string databaseName)
        {
            InnerConnection.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            var previous = InnerConnection.State;
            InnerConnection.Open();
            if (previous != InnerConnection.State)
            {
                OnStateChange(new StateChangeEventArgs(previous, InnerConnection.State));
            }
        }

        public override void Close()
        {
            var previous = InnerConnection.State;
            InnerConnection.Close();
            if (previous != InnerConnection.State)
            {
                OnStateChange(new StateChangeEventArgs(previous, InnerConnection.State));
            }
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SQLiteTransaction(this, InnerConnection.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SQLiteCommand { Connection = this };
        }

        public new SQLiteCommand CreateCommand()
        {
            return (SQLiteCommand)CreateDbCommand();
        }

        public object Clone()
        {
            return new SQLiteConnection(_connectionString);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                InnerConnection.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    public class SQLiteTransaction : DbTransaction
    {
        private readonly SQLiteConnection _connection;

        internal SQLiteTransaction(SQLiteConnection connection, DbTransaction inner)
        {
            _connection = connection;
            InnerTransaction = inner;
        }

        internal DbTransaction InnerTransaction { get; }

        public override IsolationLevel IsolationLevel => InnerTransaction.IsolationLevel;

        protected override DbConnection DbConnection => _connection;

        public override void Commit()
        {
            InnerTransaction.Commit();
        }

        public override void Rollback()
        {
            InnerTransaction.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                InnerTransaction.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
