/*
 * Hands out a repository for a given model type.
 */
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Repositories
{
    public interface IRepositoryProvider
    {
        IRepository<TEntity> GetRepository<TEntity>() where TEntity : class, IModel;
    }
}
