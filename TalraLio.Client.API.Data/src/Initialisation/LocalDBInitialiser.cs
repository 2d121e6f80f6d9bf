/*
 * Creates the local database by building a connection from the "MemoryContext" connection string
 * settings and running context initialisation on it. The provider factory named in the settings
 * makes the connection, and the connection string passes through that factory's builder before
 * use. Cancellation is checked between each step.
 */
using System;
using System.Data.Common;
using System.Threading;
using TalraLio.Client.API.Common.Databases;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.API.Data.Initialisation
{
    internal class LocalDBInitialiser : IDBInitialiser
    {
        private readonly ISimpleDbContextProvider _contextProvider;
        private readonly IConfigEditor _configEditor;
        private readonly IDatabaseProvider _databaseProvider;

        public LocalDBInitialiser(IConfigEditor configEditor, ISimpleDbContextProvider contextProvider, IDatabaseProvider databaseProvider)
        {
            if (contextProvider == null)
            {
                throw new ArgumentNullException(nameof(contextProvider));
            }

            if (configEditor == null)
            {
                throw new ArgumentNullException(nameof(configEditor));
            }

            if (databaseProvider == null)
            {
                throw new ArgumentNullException(nameof(databaseProvider));
            }

            _configEditor = configEditor;
            _databaseProvider = databaseProvider;
            _contextProvider = contextProvider;
        }

        public void CreateDummyDatabase(CancellationToken cancellationToken)
        {
            // A cancelled token throws OperationCanceledException at any of these checks.
            cancellationToken.ThrowIfCancellationRequested();

            DbConnection dummyConnection = null;
            var connectionStringSettings = _configEditor.GetConnectionStringSettings("MemoryContext");
            // Without both a provider name and a connection string, nothing is done and the method
            // returns.
            if (connectionStringSettings.ProviderName != null && connectionStringSettings.ConnectionString != null)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var provider = _databaseProvider.GetFactory(connectionStringSettings.ProviderName);

                cancellationToken.ThrowIfCancellationRequested();

                var creator = provider.CreateConnectionStringBuilder();

                cancellationToken.ThrowIfCancellationRequested();

                // If the factory gives no builder, or no connection, the context is still created
                // and initialised with a null connection.
                if (creator != null)
                {
                    creator.ConnectionString = connectionStringSettings.ConnectionString;

                    dummyConnection = provider.CreateConnection();

                    cancellationToken.ThrowIfCancellationRequested();

                    if (dummyConnection != null)
                    {
                        dummyConnection.ConnectionString = creator.ConnectionString;
                    }
                }

                cancellationToken.ThrowIfCancellationRequested();

                // The context is disposed right after Initialise returns, so the method leaves no
                // open context behind.
                using (var context = _contextProvider.GetDbContext(dummyConnection))
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    context.Initialise();
                }
            }
        }
    }
}
