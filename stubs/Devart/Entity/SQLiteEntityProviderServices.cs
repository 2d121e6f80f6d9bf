// Stand-in for Devart's Entity Framework 6 provider services for SQLite (Devart.Data.SQLite.Entity): query and
// update SQL come from System.Data.SQLite.EF6's provider services, and are handed back as commands of the
// Devart stand-in (Devart.Data.SQLite.SQLiteCommand). Database create/exists/delete act on the SQLite file named by
// "Data Source" (an in-memory database exists once it has tables); creating a database (or its script) writes a CREATE TABLE for each table of the store model. The
// migrations SQL generator is not registered here: a migrations configuration names it (SetSqlGenerator).
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;

namespace Devart.Data.SQLite.Entity
{
    public sealed class SQLiteEntityProviderServices : DbProviderServices
    {
        public static readonly SQLiteEntityProviderServices Instance = new SQLiteEntityProviderServices();

        private readonly DbProviderServices _inner;

        private SQLiteEntityProviderServices()
        {
            _inner = (DbProviderServices)((IServiceProvider)System.Data.SQLite.EF6.SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var prototype = _inner.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            // SQLite takes OFFSET only after a LIMIT; System.Data.SQLite.EF6 writes a Skip without a Take (the data values
            // housekeeping's) as OFFSET alone: no limit (-1) is put before it.
            var text = System.Text.RegularExpressions.Regex.Replace(prototype.CommandText, @"(?<!LIMIT\s+\S+\s+)\bOFFSET\b", "LIMIT -1 OFFSET");
            var command = new SQLiteCommand(text) { CommandType = prototype.CommandType };
            foreach (DbParameter parameter in prototype.Parameters)
            {
                command.Parameters.Add(new SQLiteParameter
                {
                    ParameterName = parameter.ParameterName,
                    DbType = parameter.DbType,
                    Direction = parameter.Direction,
                    IsNullable = parameter.IsNullable,
                    Size = parameter.Size,
                    Value = parameter.Value,
                });
            }

            return CreateCommandDefinition(command);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return _inner.GetProviderManifestToken(Unwrap(connection));
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return _inner.GetProviderManifest(manifestToken);
        }

        /// <summary>A file exists once it has content; an in-memory database (kept by its open or pooled connection) once it has tables.</summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var file = SQLiteConnection.GetDataSourceFile(connection.ConnectionString);
            if (file != null)
            {
                return File.Exists(file) && new FileInfo(file).Length > 0;
            }

            var wasClosed = connection.State == System.Data.ConnectionState.Closed;
            if (wasClosed)
            {
                connection.Open();
            }

            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table'";
                    return Convert.ToInt64(command.ExecuteScalar()) > 0;
                }
            }
            finally
            {
                if (wasClosed)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>Creates the SQLite file and the tables of the store model.</summary>
        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var file = SQLiteConnection.GetDataSourceFile(connection.ConnectionString);
            if (file != null)
            {
                var directory = Path.GetDirectoryName(Path.GetFullPath(file));
                Directory.CreateDirectory(directory);
                System.Data.SQLite.SQLiteConnection.CreateFile(file);
            }

            var script = StoreModelScript.Create(storeItemCollection);
            if (script.Length == 0)
            {
                return;
            }

            var wasClosed = connection.State == System.Data.ConnectionState.Closed;
            if (wasClosed)
            {
                connection.Open();
            }

            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = script;
                    if (commandTimeout.HasValue)
                    {
                        command.CommandTimeout = commandTimeout.Value;
                    }

                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                if (wasClosed)
                {
                    connection.Close();
                }
            }
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            return StoreModelScript.Create(storeItemCollection);
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var file = SQLiteConnection.GetDataSourceFile(connection.ConnectionString);
            if (file != null && File.Exists(file))
            {
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                File.Delete(file);
            }
        }

        private static DbConnection Unwrap(DbConnection connection)
        {
            var own = connection as SQLiteConnection;
            return own != null ? own.InnerConnection : connection;
        }
    }
}
