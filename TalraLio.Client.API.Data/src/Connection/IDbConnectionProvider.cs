/*
 * Supplies database connections to the connection manager and unit-of-work providers.
 */
using System.Data.Common;

namespace TalraLio.Client.API.Data.Connection
{
    internal interface IDbConnectionProvider
    {
        DbConnection CreateDbConnection();
    }
}
