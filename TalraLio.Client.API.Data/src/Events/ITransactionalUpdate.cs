/*
 * Records model additions, removals and updates, with old and new models for updates, and Commit
 * closes the batch.
 */
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Events
{
    internal interface ITransactionalUpdate
    {
        void Commit();

        void ModelAdded<T>(T model) where T : class, IModel;

        void ModelRemoved<T>(T model) where T : class, IModel;

        void ModelUpdated<T>(T oldModel, T newModel) where T : class, IModel;
    }
}
