/*
 * Hands out units of work, either over a newly created connection or one the caller passes, with
 * writable and change-tracking flags.
 */
using TalraLio.Client.API.Data.Repositories;
using System.Data.Common;

namespace TalraLio.Client.API.Data.Entity
{
    public interface IUnitOfWorkProvider
    {
        IUnitOfWork GetUnitOfWork(bool writable, bool trackChanges = false);
        IUnitOfWork GetUnitOfWork(DbConnection connection, bool writable, bool trackChanges = false);
    }
}
