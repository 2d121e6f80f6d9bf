/*
 * Creates a context over a caller's connection, with flags for connection ownership and proxy
 * creation.
 */
using System.Data.Common;

namespace TalraLio.Client.API.Data.Entity
{
    internal interface IDbContextProvider
    {
        IDbContext GetDbContext(DbConnection connection, bool contextOwnsConnection, bool proxyCreationEnabled = true);
    }
}
