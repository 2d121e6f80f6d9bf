/*
 * Keeps one long-lived event set per supported model type and maps a requested type to it. All
 * twelve sets are built once in the constructor and share the same notification service and
 * logger. As a result, models queued for a type collect in that single set until it is dispatched.
 * GetSet compares the type argument exactly against the twelve model types and returns null for
 * any other type, which EventDispatcher treats as a cue to drop the event.
 */
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Events
{
	/// <summary>
	/// Provides a factory for <see cref="ModelEventSet{T}"/> objects. (Implements <see cref="IModelEventSetProvider"/>).
	/// </summary>
	internal class ModelEventSetProvider : IModelEventSetProvider
	{
		/// <summary>
		/// Each field is the only set for its type for the provider's lifetime, so every GetSet
		/// call with that type returns the same instance.
		/// </summary>
		private readonly ModelEventSet<Task> _taskEventSet;
		private readonly ModelEventSet<Folder> _folderEventSet;
		private readonly ModelEventSet<FolderObject> _folderObjecEventSet;
		private readonly ModelEventSet<Priority> _priorityEventSet;
		private readonly ModelEventSet<Column> _columnEventSet;
		private readonly ModelEventSet<LanguageText> _languageTextEventSet;
		private readonly ModelEventSet<UserData> _userDataEventSet;
		private readonly ModelEventSet<UserColumnPreference> _userColumnPreferenceEventSet;
		private readonly ModelEventSet<UserRight> _userRightEventSet;
		private readonly ModelEventSet<TaskFile> _taskFileEventSet;
		private readonly ModelEventSet<File> _fileEventSet;
		private readonly ModelEventSet<FolderNotificationSettings> _folderNotificationSettings;

		/// <summary>
		/// A new model type needs a field, its construction here and a matching branch in GetSet;
		/// without all three, GetSet returns null and EventDispatcher discards that type's events.
		/// </summary>
		public ModelEventSetProvider(INotificationService notificationService, ILogger logger)
		{
			_taskEventSet = new ModelEventSet<Task>(notificationService, logger);
			_folderEventSet = new ModelEventSet<Folder>(notificationService, logger);
			_folderObjecEventSet = new ModelEventSet<FolderObject>(notificationService, logger);
			_priorityEventSet = new ModelEventSet<Priority>(notificationService, logger);
			_columnEventSet = new ModelEventSet<Column>(notificationService, logger);
			_languageTextEventSet = new ModelEventSet<LanguageText>(notificationService, logger);
			_userDataEventSet = new ModelEventSet<UserData>(notificationService, logger);
			_userColumnPreferenceEventSet = new ModelEventSet<UserColumnPreference>(notificationService, logger);
			_userRightEventSet = new ModelEventSet<UserRight>(notificationService, logger);
			_taskFileEventSet = new ModelEventSet<TaskFile>(notificationService, logger);
			_fileEventSet = new ModelEventSet<File>(notificationService, logger);
			_folderNotificationSettings = new ModelEventSet<FolderNotificationSettings>(notificationService, logger);
		}

		/// <summary>
		/// Gets the appropriate ModelEventSet
		/// </summary>
		/// <typeparam name="T">The type (model) for which a specific model event set will be returned</typeparam>
		/// <returns>and IModelEventSet{T} instance, else <see langword="null"/></returns>
		public IModelEventSet<T> GetSet<T>() where T : class, IModel
		{
			// The comparison is by exact type, so a subclass of Task falls through every branch to
			// null instead of reaching the Task set.
			if (typeof(T) == typeof(Task))
			{
				// Once the type check passes, T is the field's model type, so the as cast always
				// succeeds. It is needed only because the concrete field type cannot be converted
				// to ModelEventSet<T> directly.
				return _taskEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(Priority))
			{
				return _priorityEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(Folder))
			{
				return _folderEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(FolderObject))
			{
				return _folderObjecEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(Column))
			{
				return _columnEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(LanguageText))
			{
				return _languageTextEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(UserData))
			{
				return _userDataEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(UserColumnPreference))
			{
				return _userColumnPreferenceEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(UserRight))
			{
				return _userRightEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(TaskFile))
			{
				return _taskFileEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(File))
			{
				return _fileEventSet as ModelEventSet<T>;
			}

			if (typeof(T) == typeof(FolderNotificationSettings))
			{
				return _folderNotificationSettings as ModelEventSet<T>;
			}

			// An unsupported type yields null; each enqueue method in EventDispatcher checks for
			// this and drops the model.
			return null;
		}
	}
}
