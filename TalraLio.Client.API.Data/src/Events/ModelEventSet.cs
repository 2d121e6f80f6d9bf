/*
 * Collects added, deleted and updated models of one type and publishes each non-empty collection
 * as one batched event, then empties it. Subscribers get a copy of each list, so clearing
 * afterwards leaves what they hold intact. Added models go out first, then deleted, then updated,
 * all tagged with the caller's update id so they can be tied to the surrounding start and complete
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Events
{
	internal class ModelEventSet<T> : IModelEventSet<T>, IDispatchable
		where T: class, IModel
	{
		private readonly INotificationService _notificationService;
		private readonly ILogger _logger;

		public IList<T> ModelsAdded { get; private set; }

		public IList<T> ModelsDeleted { get; private set; }

		public IList<ModelUpdatedPayload<T>> ModelsUpdated { get; private set; }

		public IList<T> ModelsCommited { get; private set; }

		public ModelEventSet(INotificationService notificationService, ILogger logger)
		{
			_notificationService = notificationService;
			_logger = logger;

			ModelsAdded = new List<T>();
			ModelsDeleted = new List<T>();
			ModelsUpdated = new List<ModelUpdatedPayload<T>>();
		}

		/// <summary>
		/// The lock spans all three publishes, so two DispatchAndClear calls on the same set cannot
		/// interleave; a collection with no entries publishes nothing.
		/// </summary>
		public void DispatchAndClear(Guid updateGuid)
		{
			lock (_lock)
			{
				// The count is read before publishing so a change made while handlers run can be
				// spotted: with 3 models queued and a handler adding a fourth, 3 differs from 4, a
				// warning is logged, and Clear then drops the fourth without it being published.
				var countAdded = ModelsAdded.Count;
				if (countAdded > 0)
				{
					_notificationService.Publish<ModelsAddedEvent<T>, ModelsAddedEventArgs<T>>(new ModelsAddedEventArgs<T>(ModelsAdded.ToList(), updateGuid));
					if (countAdded != ModelsAdded.Count)
					{
						_logger.Warn($"ModelEventSet::DispatchAndClear::{typeof(T)}: ModelsAdded collection changed whilst publishing - potential loss of UI updates");
					}
					ModelsAdded.Clear();
				}

				var countDeleted = ModelsDeleted.Count;
				if (countDeleted > 0)
				{
					_notificationService.Publish<ModelsDeletedEvent<T>, ModelsDeletedEventArgs<T>>(new ModelsDeletedEventArgs<T>(ModelsDeleted.ToList(), updateGuid));
					if (countDeleted != ModelsDeleted.Count)
					{
						_logger.Warn($"ModelEventSet::DispatchAndClear::{typeof(T)}: ModelsDeleted collection changed whilst publishing - potential loss of UI updates");
					}
					ModelsDeleted.Clear();
				}

				var countUpdated = ModelsUpdated.Count;
				if (countUpdated > 0)
				{
					_notificationService.Publish<ModelsUpdatedEvent<T>, ModelsUpdatedEventArgs<T>>(new ModelsUpdatedEventArgs<T>(ModelsUpdated.ToList(), updateGuid));
					if (countUpdated != ModelsUpdated.Count)
					{
						_logger.Warn($"ModelEventSet::DispatchAndClear::{typeof(T)}: ModelsUpdated collection changed whilst publishing - potential loss of UI updates");
					}
					ModelsUpdated.Clear();
				}
			}
		}

		private readonly object _lock = new object();
	}
}
