/*
 * Abstraction over an Entity Framework DbContext: typed sets and entries, saving, transactions,
 * initialisation and manual or automatic change detection.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace TalraLio.Client.API.Data.Entity
{
    public interface IDbContext : IDisposable
    {
        IDbSet<T> GetSet<T>() where T : class;
        DbEntityEntry<T> Entry<T>(T entity) where T : class;
        int SaveChanges();
        IDbConnection Connection { get; }
        bool AutoDetectChanges { get; set; }
        /// <summary>
        /// Inside this namespace the name resolves to the project's own IDbTransaction, not the
        /// System.Data one.
        /// </summary>
        IDbTransaction BeginTransaction();
        void SetInitialiser<T>(IDatabaseInitializer<T> initialiser) where T : DbContext;
        void Initialise();
        void SetState(object entity, EntityState state);
        void DetectChanges();
    }
}
