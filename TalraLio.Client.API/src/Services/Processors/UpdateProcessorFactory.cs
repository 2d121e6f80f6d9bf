/*
 * Maps a requested processor interface type to a newly built processor, asking the worker factory
 * for the workers that processor needs. The folder filter helper and working-day calculator given
 * at construction are passed on only to the task processor. An unrecognised type argument gets
 * default back.
 */
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services.Processors
{
    internal class UpdateProcessorFactory : IUpdateProcessorFactory
    {
        private readonly IWorkerFactory _workerFactory;
        private readonly IFolderFilterHelper _folderFilterHelper;
        private readonly IWorkingDayDateCalculator _workingDayDateCalculator;

        public UpdateProcessorFactory(IWorkerFactory workerFactory, IFolderFilterHelper folderFilterHelper, IWorkingDayDateCalculator workingDayDateCalculator)
        {
            _workerFactory = workerFactory;
            _folderFilterHelper = folderFilterHelper;
            _workingDayDateCalculator = workingDayDateCalculator;
        }

        /// <summary>
        /// Create an IUpdateProcessor of the specific type.  If the type is not found, default will be returned.
        /// </summary>
        /// <returns></returns>
        public T Create<T>()
        {
            // Stays default when no branch matches; only the exact interface types are compared,
            // so Create<FoldersUpdateProcessor>() with the concrete class returns null.
            T value = default;

            if (typeof(T) == typeof(IFoldersUpdateProcessor))
            {
                // The cast goes through object because a concrete class cannot be converted
                // straight to an unconstrained T.
                value = (T)(object)new FoldersUpdateProcessor(_workerFactory.CreateWorker<IFolderWorker>());
            }
            else if (typeof(T) == typeof(ITasksUpdateProcessor))
            {
                // Task processor is the only one needing three workers plus both helpers held by
                // this factory.
                value = (T)(object)new TasksUpdateProcessor(_workerFactory.CreateWorker<ITaskWorker>(), _workerFactory.CreateWorker<IFolderWorker>(), _workerFactory.CreateWorker<IUserSettingsWorker>(), _folderFilterHelper, _workingDayDateCalculator);
            }
            else if (typeof(T) == typeof(IFolderObjectsUpdateProcessor))
            {
                value = (T)(object)new FolderObjectsUpdateProcessor(_workerFactory.CreateWorker<IFolderObjectWorker>(), _workerFactory.CreateWorker<IFolderWorker>());
            }
            else if (typeof(T) == typeof(IPriorityUpdateProcessor))
            {
                value = (T)(object)new PriorityUpdateProcessor(_workerFactory.CreateWorker<IPriorityWorker>());
            }
            else if (typeof(T) == typeof(IFolderNotificationUpdateProcessor))
            {
                value = (T)(object)new FolderNotificationUpdateProcessor(_workerFactory.CreateWorker<IFolderWorker>());
            }

            return value;
        }
    }
}
