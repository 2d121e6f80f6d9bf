/*
 * Exposes User entities from an Entity Framework context through the generic repository interface,
 * supporting only queries, lookup by key and single adds. Every working method reads the User set
 * of the one context fixed at construction, and all other interface members throw
 * NotImplementedException.
 */
using System.Data.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Model.Profiling;
using System;

namespace TalraLio.Client.API.Data.Repositories.EF
{
    internal class UserRepository : IRepository<User>
    {
        private readonly IDbContext _context;

        public UserRepository(IDbContext context)
        {
            // Construction fails unless the context is non-null and has AutoDetectChanges turned
            // on, so every instance holds such a context.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (!context.AutoDetectChanges)
            {
                throw new ArgumentException("The context must have AutoDetectChanges enabled");
            }

            _context = context;
        }

        public IQueryable<User> GetAll()
        {
            // Eager-loads the Workflows and WorkTypes collections with each user; the query stays
            // composable and runs only when enumerated.
            return _context.GetSet<User>().Include(u => u.Workflows).Include(u => u.WorkTypes);
        }

        public User GetById(params object[] id)
        {
            // Find takes key values in key order, checks entities the context already tracks
            // before querying, and returns null when nothing matches.
            return _context.GetSet<User>().Find(id);
        }

        public void Add(User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }
            
            // Only puts the user in the Added state in the context; nothing here saves it.
            _context.GetSet<User>().Add(user);
        }


        #region Unimplemented methods
        public void Add(IEnumerable<User> entities) => throw new NotImplementedException();
        public void AddOrUpdate(User entity) => throw new NotImplementedException();
        public void LoadReference(User entity, params Expression<Func<User, object>>[] references) => throw new NotImplementedException();
        public void LoadCollection<TCollection>(User entity, params Expression<Func<User, ICollection<TCollection>>>[] references) where TCollection : class => throw new NotImplementedException();
        public void Delete(User entity) => throw new NotImplementedException();
        public void DeleteAll(IEnumerable<User> entity) => throw new NotImplementedException();
        public void Update(User entity) => throw new NotImplementedException();
        public bool Any() => throw new NotImplementedException();
        public void DetectChanges() => throw new NotImplementedException();
        public void ModelUpdated(User oldModel, User newModel) => throw new NotImplementedException();
        public void Readd(User entity) => throw new NotImplementedException();

        #endregion
    }
}
