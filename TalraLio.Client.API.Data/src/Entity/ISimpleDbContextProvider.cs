/*
 * Creates a simple context over a caller-supplied connection.
 */
using System.Data.Common;

namespace TalraLio.Client.API.Data.Entity
{
    public interface ISimpleDbContextProvider
    {
        ISimpleDbContext GetDbContext(DbConnection connection);
    }
}
