/*
 * Disposable scope that gives typed repositories, a Save returning an int, and a change-detection
 * switch.
 */
using TalraLio.Client.API.Data.Model;
using System;

namespace TalraLio.Client.API.Data.Repositories
{
    public interface IUnitOfWork : IDisposable
    {
        IRepository<TEntity> GetRepository<TEntity>() where TEntity : class, IModel;
        int Save();
        bool AutoDetectChanges { get; set; }
    }
}
