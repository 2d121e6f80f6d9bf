/*
 * Holds at most one opened database connection shared by all callers. Reading Connection asks the
 * provider for a new connection and opens it only when none is held. ReleaseConnection, which
 * Dispose also calls, disposes that connection and clears the field, so the next read opens a
 * fresh one. Opening and releasing take the same lock, so a release cannot interleave with an
 * open.
 */
using System;
using System.Data.Common;

namespace TalraLio.Client.API.Data.Connection
{
    internal class DatabaseConnectionManager : IDatabaseConnectionManager, IDisposable
    {
        private readonly IDbConnectionProvider _dbConnectionProvider;

        private DbConnection _connection;

        private readonly object _lock = new object();

        public DatabaseConnectionManager(IDbConnectionProvider dbConnectionProvider)
        {
            _dbConnectionProvider = dbConnectionProvider;
        }

        public DbConnection Connection 
        { 
            get 
            {
                return CreateConnectionIfNecessary();
            } 
        }

        public void ReleaseConnection()
        {
            lock(_lock)
            {
                if(_connection != null)
                {
                    _connection.Dispose();
                    _connection = null;
                }
            }
        }

        public void Dispose()
        {
            ReleaseConnection();
        }

        private DbConnection CreateConnectionIfNecessary()
        {
            lock(_lock)
            {
                if (_connection == null)
                {
                    var connection = _dbConnectionProvider.CreateDbConnection();
                    // The connection is opened before it is stored, so if Open throws, _connection
                    // stays null and the next access tries again.
                    connection.Open();
                    _connection = connection;
                }

                return _connection;
            }
        }
    }
}
