/*
 * Builds an unopened connection to the local data source from the ClientContext connection string
 * setting. The provider factory named in that setting supplies a connection string builder. Its
 * Data Source and Password entries are overwritten with the path from the path manager and the key
 * from the key manager. Null is returned when the setting, its provider name or its string is
 * missing, or when the factory gives no builder or connection.
 */
using TalraLio.Client.API.Common.Databases;
using TalraLio.Client.API.Data.Cryptography;
using TalraLio.Client.Common.Configuration;
using System;
using System.Data.Common;

namespace TalraLio.Client.API.Data.Connection
{
    internal class DbConnectionProvider : IDbConnectionProvider
    {
        private readonly IDBPathManager _dbPathManager;
        private readonly IDatabaseKeyManager _keyManager;
        private readonly IConfigEditor _configEditor;
        private readonly IDatabaseProvider _databaseProvider;

        public DbConnectionProvider(IDBPathManager dbPathManager, IDatabaseKeyManager keyManager, IConfigEditor configEditor, IDatabaseProvider databaseProvider)
        {
            if (dbPathManager == null)
                throw new ArgumentNullException(nameof(dbPathManager));

            if (keyManager == null)
                throw new ArgumentNullException(nameof(keyManager));

            if (configEditor == null)
                throw new ArgumentNullException(nameof(configEditor));

            if (databaseProvider == null)
                throw new ArgumentNullException(nameof(databaseProvider));

            _dbPathManager = dbPathManager;
            _keyManager = keyManager;
            _configEditor = configEditor;
            _databaseProvider = databaseProvider;
        }

        public DbConnection CreateDbConnection()
        {
            string dataSourcePath = _dbPathManager.GetDataSourcePath();
            // Existence is checked before the key is requested, because the key request depends on
            // it.
            bool dataSourceExists = _dbPathManager.DoesDataSourceExist();

            // The argument is true only when no data source exists yet.
            string password = _keyManager.GetKey(!dataSourceExists);

            DbConnection connection = null;

            var connectionString = _configEditor.GetConnectionStringSettings("ClientContext");

            if (connectionString != null && connectionString.ProviderName != null && connectionString.ConnectionString != null)
            {
                DbProviderFactory providerFactory = _databaseProvider.GetFactory(connectionString.ProviderName);
                DbConnectionStringBuilder connectionBuilder = providerFactory.CreateConnectionStringBuilder();
                if (connectionBuilder != null)
                {
                    // The configured string is loaded first, so the entries set below override any
                    // Data Source or Password it contains.
                    connectionBuilder.ConnectionString = connectionString.ConnectionString;
                    connectionBuilder["Data Source"] = dataSourcePath;
                    connectionBuilder["Password"] = password;
                    // Persist Security Info keeps the password readable in the connection's
                    // ConnectionString after the connection is opened.
                    connectionBuilder["Persist Security Info"] = true;
                    connection = providerFactory.CreateConnection();
                    if (connection != null)
                    {
                        connection.ConnectionString = connectionBuilder.ConnectionString;
                    }
                }
            }
            return connection;
        }
    }
}
