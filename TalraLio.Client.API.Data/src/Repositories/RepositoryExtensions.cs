using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Repositories
{
    /// <summary>
    /// Writes a batch of models received from the server into a repository.
    /// </summary>
    public static class RepositoryExtensions
    {
        /// <summary>
        /// Models flagged Deleted are removed when stored; every other model is added or updated.
        /// </summary>
        public static void UpdateModels<T>(this IRepository<T> repository, IEnumerable<T> models)
            where T : class, IModel
        {
            foreach (var model in models)
            {
                if (model.Deleted)
                {
                    DeleteStored(repository, model);
                }
                else
                {
                    repository.AddOrUpdate(model);
                }
            }
        }

        /// <summary>
        /// Removes the stored row of each model; models with no stored row are skipped.
        /// </summary>
        public static void DeleteModels<T>(this IRepository<T> repository, IEnumerable<T> models)
            where T : class, IModel
        {
            foreach (var model in models)
            {
                DeleteStored(repository, model);
            }
        }

        private static void DeleteStored<T>(IRepository<T> repository, T model)
            where T : class, IModel
        {
            var stored = repository.GetById(model.GetKey());
            if (stored != null)
            {
                repository.Delete(stored);
            }
        }
    }
}
