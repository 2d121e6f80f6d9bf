/*
 * Records model additions, removals and updates with an event dispatcher and fires them all
 * together on Commit, tagged as a transactional update. One lock serialises every call on an
 * instance. EFTransactionalUpdate takes the same lock and overrides Commit with its own update
 * type.
 */
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Events
{
	internal class TransactionalUpdate : ITransactionalUpdate
	{
		protected readonly IEventDispatcher _eventDispatcher;

		/// <summary>
		/// Protected so that subclasses can serialise their own work on the same lock.
		/// </summary>
		protected readonly object _lock = new object();

		public TransactionalUpdate(IEventDispatcher eventDispatcher)
		{
			_eventDispatcher = eventDispatcher;
		}

		public virtual void Commit()
		{
			lock (_lock)
			{
				_eventDispatcher.Fire(UpdateType.TransactionalUpdate);
			}
		}

		public virtual void ModelAdded<T>(T model) where T : class, IModel
		{
			lock (_lock)
			{
				_eventDispatcher.EnqueueAddEvent<T>(model);
			}
		}

		public virtual void ModelRemoved<T>(T model) where T : class, IModel
		{
			lock (_lock)
			{
				_eventDispatcher.EnqueueDeleteEvent<T>(model);
			}
		}

		public virtual void ModelUpdated<T>(T oldModel, T newModel) where T : class, IModel
		{
			lock (_lock)
			{
				_eventDispatcher.EnqueueUpdateEvent<T>(oldModel, newModel);
			}
		}
	}
}
