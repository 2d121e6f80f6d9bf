/*
 * Supplies a Prism catalog that discovers modules in the relative ./Modules directory, publishes
 * ModulesLoadedEvent when told loading is complete, and gathers initialisation tasks that
 * CompleteTasks then waits on together. CompleteTasks waits on a snapshot of the list, so tasks
 * added after it starts are not awaited by that call, and the list is never emptied.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.Common.Infrastructure.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Unity
{
    public class ModuleInitialisationManager: IModuleInitialisationManager, IModuleInitialisationService
    {
        private const string ModuleDirectory = @"./Modules";

        private readonly List<Task> _tasks;

        public ModuleInitialisationManager()
        {
            _tasks = new List<Task>();
        }

        public IModuleCatalog GetModuleCatalog()
        {
            return new DirectoryModuleCatalog
            {
                ModulePath = ModuleDirectory,
            };
        }

        public void LoadingComplete(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<ModulesLoadedEvent>().Publish(new ModulesLoadedEventArgs());
        }

        public void AddInitialisationTask(Task task)
        {
            _tasks.Add(task);
        }

        public void CompleteTasks()
        {
            try
            {
                // WaitAll throws only after every task has ended, so this call still returns once
                // all are done, whether they succeeded or not.
                Task.WaitAll(_tasks.ToArray());
            }
            catch
            {
                // Failures of initialisation tasks are ignored
            }
        }
    }
}
