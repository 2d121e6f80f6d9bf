/*
 * Builds a unit of work around an existing context, as SyncUnitOfWorkProvider does.
 */
using TalraLio.Client.API.Data.Repositories;

namespace TalraLio.Client.API.Data.Entity
{
    internal interface ISyncUnitOfWorkProvider
    {
        IUnitOfWork GetUnitOfWork(IDbContext context);
    }
}
