using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Data.Model;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Data.Events
{
	internal class EventDispatcher : IEventDispatcher
	{
		private readonly IModelEventSetProvider _modelEventSetProvider;
		private readonly INotificationService _notificationService;
		private readonly ILogger _logger;

		/// <summary>
		/// Each event set appears in the queue at most once per dispatch round, however many models
		/// it holds.
		/// </summary>
		private readonly Queue<IDispatchable> _dispatchQueue;
		/// <summary>
		/// A single id serves every Fire on this dispatcher instance. All events from one instance
		/// therefore share one transaction id.
		/// </summary>
		private readonly Guid _updateId = Guid.NewGuid();

		public EventDispatcher(IModelEventSetProvider modelEventSetProvider, INotificationService notificationService, ILogger logger)
		{
			_modelEventSetProvider = modelEventSetProvider;
			_notificationService = notificationService;
			_logger = logger;

			_dispatchQueue = new Queue<IDispatchable>();
		}

		public void EnqueueAddEvent<T>(T model) where T : class, IModel
		{
			// GetSet returns null for a model type without a registered set, and the model is then
			// silently discarded.
			var eventSet = _modelEventSetProvider.GetSet<T>();

			// If none found, just drop it
			if (eventSet != null)
			{
				eventSet.ModelsAdded.Add(model);

				// Contains is a linear scan, which stays cheap because at most one entry exists
				// per model type.
				if (_dispatchQueue.Contains(eventSet) == false)
				{
					_dispatchQueue.Enqueue(eventSet);
				}
			}
		}

		public void EnqueueUpdateEvent<T>(T oldModel, T newModel) where T : class, IModel
		{
			var eventSet = _modelEventSetProvider.GetSet<T>();

			// If none found, just drop it
			if (eventSet != null)
			{
				var payload = new ModelUpdatedPayload<T>
				{
					OldModel = oldModel,
					NewModel = newModel
				};

				eventSet.ModelsUpdated.Add(payload);

				if (_dispatchQueue.Contains(eventSet) == false)
				{
					_dispatchQueue.Enqueue(eventSet);
				}
			}
		}

		public void EnqueueDeleteEvent<T>(T model) where T : class, IModel
		{
			var eventSet = _modelEventSetProvider.GetSet<T>();

			// If none found, just drop it
			if (eventSet != null)
			{
				eventSet.ModelsDeleted.Add(model);

				if (_dispatchQueue.Contains(eventSet) == false)
				{
					_dispatchQueue.Enqueue(eventSet);
				}
			}		
		}

		/// <summary>
		/// Subscribers see the events in this order: UpdateStarted, then each queued set in the
		/// order it was first enqueued, then UpdateComplete.
		/// </summary>
		public void Fire(UpdateType updateType)
		{
			// This event signals to consumers that changes are about to be fired
			// The Transaction Id allows them to tie this related action to subsequent child events
			_notificationService.GetEvent<UpdateStartedEvent>().Publish(new UpdatePayload(_updateId, updateType), false);

			DispatchQueueAndClear();

			// This event signals to consumers that event dispatching for this transaction is complete, and
			// they can use this transaction ID as the mechanism to figure out when it is done
			_notificationService.GetEvent<UpdateCompleteEvent>().Publish(new UpdatePayload(_updateId, updateType), false);
		}

		private void DispatchQueueAndClear()
		{
			// Dequeue happens before dispatch, so a set that throws has already left the queue.
			// Any sets after it stay queued for the next Fire.
			while (_dispatchQueue.Count > 0 && _dispatchQueue.Dequeue() is IDispatchable item)
			{
				item.DispatchAndClear(_updateId);
			}
		}
	}
}
