using System.Collections.Generic;
using System.Linq;

using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Events
{
	/// <summary>
	/// Ordinarily a single instance of this class will be created when a new task is committed to the DB,
	/// but this is special case.
	/// 
	/// It's important to note that <see cref="Task.TaskFolderObjects"/> and <see cref="Task.ProcessesFolderObjects"/>
	/// are fetched after the Task itself has been committed.
	/// 
	/// This happens because this operation may not have worked! If the DB is not in a correct state (due to external
	/// interference), there will be no rows in the task's folder collection - this is unexpected, but doesn't mean
	/// we should not act upon it. We do not make assumptions about the state of the DB, we check it.
	/// 
	/// As part of checking it, then, we must make a query to get folder information for that task!
	/// 
	/// Controller functions that add a task to the DB will call this.ModelAdded&lt;Task&gt;(newTask);<br/>
	/// Controller functions that update a task will call this.ModelUpdated&lt;Task&gt;(originalTask, updatedTask);
	/// 
	/// Both of these operations in TransactionalUpdate will fall through to be the same behaviour <see cref="TransactionalUpdate"/>,
	/// which is what happens when a new task is submitted; 
	/// </summary>
	internal class EFTransactionalUpdate : TransactionalUpdate
	{
		public EFTransactionalUpdate(IEventDispatcher eventDispatcher)
			: base(eventDispatcher)
		{ }

		/// <summary>
		/// Commit fires under the EF update type, so consumers can tell this transaction apart from
		/// a plain TransactionalUpdate.
		/// </summary>
		public override void Commit()
		{
			lock (_lock)
			{
				_eventDispatcher.Fire(UpdateType.EFTransactionalUpdate);
			}
		}

		public override void ModelAdded<T>(T model)
		{
			// Queue the folder add event because the base method only queues the task
			if (model is Task theTask)
			{
				// The folder events are queued before base.ModelAdded queues the task. The
				// FolderObject set can therefore reach the dispatch queue ahead of the Task set
				// and be published first.
				foreach (var folderObject in theTask.GetFolderObjects())
				{
					// This call runs outside _lock; only the base call that follows takes the
					// lock.
					_eventDispatcher.EnqueueAddEvent(folderObject);
				}
			}

			base.ModelAdded(model);
		}

		public override void ModelUpdated<T>(T oldModel, T newModel)
		{
			// Folder diffing happens only when both models are Task. The base update event is
			// always queued whatever the model type.
			if (newModel is Task updatedTask && oldModel is Task originalTask)
			{
				// If we are updating the folder table, we need to verify an intersection of values
				var originalFolderObjects = originalTask.GetFolderObjects().ToList();
				var updatedFolderObjects = updatedTask.GetFolderObjects().ToList();
				// Any folder in the new list that is missing from the old list is queued as an
				// add. For example, old {A,B} and new {B,C} gives add C.
				VerifyIntersectionForAdd(updatedFolderObjects, originalFolderObjects);
				// The arguments are reversed here, so any folder in the old list that is missing
				// from the new list is queued as a delete. In the same example this gives delete
				// A.
				VerifyIntersectionForDelete(originalFolderObjects, updatedFolderObjects);
			}

			base.ModelUpdated(oldModel, newModel);
		}

		private void VerifyIntersectionForAdd(IEnumerable<FolderObject> newFolderObjects, IList<FolderObject> oldFolderObjects)
		{
			// New folder has been added, broadcast an add event
			foreach (var folder in newFolderObjects)
			{
				// Contains uses FolderObject equality, which is reference equality unless Equals
				// is overridden.
				if (oldFolderObjects.Contains(folder) == false)
				{
					_eventDispatcher.EnqueueAddEvent(folder);
				}
			}
		}

		private void VerifyIntersectionForDelete(IEnumerable<FolderObject> newFolderObjects, IList<FolderObject> oldFolderObjects)
		{
			// Old folder has been removed, broadcast an delete event
			foreach (var folder in newFolderObjects)
			{
				if (oldFolderObjects.Contains(folder) == false)
				{
					_eventDispatcher.EnqueueDeleteEvent(folder);
				}
			}
		}
	}
}
