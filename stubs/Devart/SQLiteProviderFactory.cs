// Stand-in for Devart.Data.SQLite.SQLiteProviderFactory (Devart dotConnect for SQLite), registered under the
// invariant name "Devart.Data.SQLite" (app.config system.data/DbProviderFactories).
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using Devart.Data.SQLite.Entity;

namespace Devart.Data.SQLite
{
    public sealed class SQLiteProviderFactory : DbProviderFactory, IServiceProvider
    {
        public static readonly SQLiteProviderFactory Instance = new SQLiteProviderFactory();

        public override DbConnection CreateConnection()
        {
            return new SQLiteConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SQLiteCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new SQLiteParameter();
        }

        /// <summary>
        /// Gives a plain DbConnectionStringBuilder, unlike Devart's factory, which gives its own
        /// SQLiteConnectionStringBuilder.
        /// </summary>
        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new DbConnectionStringBuilder();
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(DbProviderServices) ? SQLiteEntityProviderServices.Instance : null;
        }
    }
}
