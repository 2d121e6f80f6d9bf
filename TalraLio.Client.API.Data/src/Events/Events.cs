using System;
using System.Collections.Generic;

using TalraLio.Client.API.Common.Events.Models;
using TalraLio.Client.API.Data.Model;
using TalraLio.Core;

namespace TalraLio.Client.API.Data.Events
{

	internal class SyncEventPayload
	{
		/// <summary>
		/// This is the sync time in whole units held in an int. The unit and epoch are defined by
		/// the publisher.
		/// </summary>
		public int Timestamp { get; set; }
	}

	/// <summary>
	/// This event is broadcast during initial syncronisation and signals that the sync process has
	/// begun - A timestamp of the syncronisation time is included in the event payload.  This sync
	/// payload timestamp should be persisted to indicate the point in time at which the sync occurred.
	/// </summary>
	internal class SynchronisationEvent : DistributedEventBase<SyncEventPayload>
	{
	}

	/// <summary>
	/// This event is broadcast when the initial syncronisation process has completed.
	/// </summary>
	internal class SynchronisationEventComplete : DistributedEventBase<SyncEventPayload>
	{
	}

	/// <summary>
	/// This event is published when a new model is added - subscribers are encouraged to
	/// either subscribe directly to the event type they are interested in (i.e. subscribe to
	/// <see cref="ModelsAddedEvent{Task}"/>), or subscribe to this base event and use generics on the subscribe action,
	/// to enreceive all new task events. See ModelsAddedEventArgs for further details
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	internal class ModelsAddedEvent<TModel>
		: DistributedEventBase<ModelsAddedEventArgs<TModel>>
		where TModel : class, IModel
	{
	}

	/// <summary>
	/// This event is published when a new model is added - subscribers are encouraged to
	/// subscribe to the specific event object for the type they are interested in
	/// (i.e. subscribe to <see cref="ModelCommitedEvent{Task}"/>) 
	/// See <see cref="ModelCommitedEventPayload{Task}"/> for further details
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	internal class ModelCommitedEvent<TModel>
		: DistributedEventBase<ModelCommitedEventPayload<TModel>>
		where TModel : class, IModel
	{
	}

	/// <summary>
	/// This event is published when a model is deleted - subscribers are encouraged to
	/// either subscribe directly to the event type they are interested in (i.e. subscribe to
	/// <see cref="ModelsDeletedEvent{Task}"/>), or subscribe to this base event and use generics on the subscribe action,
	/// to receive all task deleted events. See ModelsDeletedEventArgs for further details
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	internal class ModelsDeletedEvent<TModel>
		: DistributedEventBase<ModelsDeletedEventArgs<TModel>>
		where TModel : class, IModel
	{
	}

	/// <summary>
	/// This event is published when a model is updated - subscribers are encouraged to
	/// subscribe directly to the event type they are interested in (i.e. subscribe to
	/// <see cref="ModelsUpdatedEvent{Task}"/>), or subscribe to this base event and use generics
	/// on the subscribe action, to receive all task updated events.
	/// 
	/// See <see cref="ModelsUpdatedEventArgs{TModel}"/> for further details
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	internal class ModelsUpdatedEvent<TModel>
		: DistributedEventBase<ModelsUpdatedEventArgs<TModel>>
		where TModel : class, IModel
	{
	}

	/// <summary>
	/// Used internally to pass entity data to a public-facing <see cref="ModelsAddedEventArgs{TModel}"/>
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	public class ModelsAddedEventArgs<TModel>
		where TModel : class, IModel
	{
		/// <summary>
		/// A list of models that have been committed to the DB
		/// </summary>
		public IList<TModel> ModelsAdded { get; private set; }

		/// <summary>
		/// A unique ID that will tie this event to all others dispatched during a DB transaction
		/// </summary>
		public Guid UpdateId { get; private set; }

		/// <summary>
		/// Instantiate a new public-facing event payload
		/// </summary>
		/// <param name="modelsAdded">The models that have been added</param>
		/// <param name="updateId">The transactional ID</param>
		public ModelsAddedEventArgs(IList<TModel> modelsAdded, Guid updateId)
		{
			// The list is stored as given, not copied. ModelEventSet passes a ToList snapshot so
			// that its later Clear does not empty this list.
			ModelsAdded = modelsAdded;
			UpdateId = updateId;
		}
	}

	/// <summary>
	/// Used internally to pass entity data to a public-facing <see cref="ModelCommitedEventPayload{TModel}"/>
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	internal class ModelCommitedEventPayload<TModel>
		where TModel : class, IModel
	{
		/// <summary>
		/// The model that has been committed to the DB
		/// </summary>
		public TModel Model { get; set; }
	}

	/// <summary>
	/// Used internally to pass entity data to a public-facing <see cref="ModelsDeletedEventArgs{TModel}"/>
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	public class ModelsDeletedEventArgs<TModel>
		where TModel : class, IModel
	{
		/// <summary>
		/// A list of models that have been removed from the DB
		/// </summary>
		public IList<TModel> ModelsDeleted { get; private set; }

		/// <summary>
		/// A unique ID that will tie this event to all others dispatched during a DB transaction
		/// </summary>
		public Guid UpdateId { get; private set; }

		/// <summary>
		/// Instantiate a new public-facing event payload
		/// </summary>
		/// <param name="modelsDeleted">The model that has been deleted</param>
		/// <param name="updateId">The transactional ID</param>
		public ModelsDeletedEventArgs(IList<TModel> modelsDeleted, Guid updateId)
		{
			// This list is stored by reference, as in ModelsAddedEventArgs.
			ModelsDeleted = modelsDeleted;
			UpdateId = updateId;
		}
	}

	/// <summary>
	/// Used internally to pass entity data to a public-facing <see cref="ModelsUpdatedEventArgs{TModel}"/>
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	internal class ModelsUpdatedEventArgs<TModel>
		where TModel : class, IModel
	{
		/// <summary>
		/// A list of the models that changed to the DB
		/// </summary>
		public IList<ModelUpdatedPayload<TModel>> ModelsUpdated { get; private set; }

		/// <summary>
		/// A unique ID that will tie this event to all others dispatched during a DB transaction
		/// </summary>
		public Guid UpdateId { get; private set; }

		/// <summary>
		/// Instantiate a new public-facing event payload
		/// </summary>
		/// <param name="modelsUpdated">The models that changed (the payload itself holds the oldModel and the newModel</param>
		/// <param name="updateId">The transactional ID</param>
		public ModelsUpdatedEventArgs(IList<ModelUpdatedPayload<TModel>> modelsUpdated, Guid updateId)
		{
			// This list is stored by reference, and each entry holds both the old and the new
			// model.
			ModelsUpdated = modelsUpdated;
			UpdateId = updateId;
		}
	}

	/// <summary>
	/// Used internally to pass entity data to a <see cref="ModelsUpdatedEventArgs{TModel}"/>
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	internal class ModelUpdatedPayload<TModel>
		where TModel : class, IModel
	{
		/// <summary>
		/// Contains the data of the model prior to update
		/// </summary>
		public TModel OldModel { get; set; }

		/// <summary>
		/// Contains the data of the model after it has been updated
		/// </summary>
		public TModel NewModel { get; set; }
	}

	/// <summary>
	/// Used internally to pass entity data when a model update has been rejected because of an error
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	internal class ModelUpdateErrorPayload<TModel>
		where TModel : class, IModel
	{
		/// <summary>
		/// Contains the <see cref="ErrorCode"/> that indicates why a model update was rejected
		/// </summary>
		public ErrorCode ErrorCode { get; set; }

		/// <summary>
		/// Contains the model that was rejected
		/// </summary>
		public TModel Model { get; set; }
	}

	/// <summary>
	/// This event is published when a model is change is rejected - subscribers are encouraged to
	/// subscribe directly to the event type they are interested in (i.e. subscribe to
	/// <see cref="ModelUpdateErrorEvent{Task}"/>).
	/// </summary>
	/// <typeparam name="TModel">The model type that was added</typeparam>
	internal class ModelUpdateErrorEvent<TModel>
		: DistributedEventBase<ModelUpdateErrorPayload<TModel>>
		where TModel : class, IModel
	{
	}

	/// <summary>
	/// This event is published to indicate that all the events for a DB update have been
	/// dispatched - subscribers can use this to help manage their object references and clean up
	/// after the event run
	/// </summary>
	internal class UpdateCompleteEvent : DistributedEventBase<UpdatePayload>
	{
	}

	/// <summary>
	/// Contains the id and type of update that was completed
	/// </summary>
	public class UpdatePayload
	{
		/// <summary>
		/// Creates a new Payload based on the provided transaction ID and update type
		/// </summary>
		/// <param name="transactionId">The transaction ID for the update that has completed</param>
		/// <param name="updateType">The type of update that occured</param>
		public UpdatePayload(Guid transactionId, UpdateType updateType)
		{
			// TransactionId carries the dispatcher's update id, the same Guid that appears in
			// UpdateId on each model event in the batch.
			TransactionId = transactionId;
			UpdateType = updateType;
		}

		public UpdateType UpdateType { get; private set; }
		public Guid TransactionId { get; private set; }
	}

	/// <summary>
	/// This event is published to indicate that all the events for a DB update are about to be dispatched
	/// </summary>
	internal class UpdateStartedEvent : DistributedEventBase<UpdatePayload>
	{
	}
}
