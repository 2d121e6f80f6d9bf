/*
 * Queues add, update and delete events for models and fires them for a given update type; update
 * events carry both the old and the new model.
 */
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Events
{
    internal interface IEventDispatcher
    {
        void EnqueueAddEvent<T>(T model) where T : class, IModel;
        void EnqueueUpdateEvent<T>(T oldModel, T newModel) where T : class, IModel;
        void EnqueueDeleteEvent<T>(T model) where T : class, IModel;

        void Fire(UpdateType updateType);
    }
}
