namespace TalraLio.Client.Common.Infrastructure.Unity
{
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// Allows for the registration of tasks by modules that need to complete prior to loading complete.
    /// </summary>
    public interface IModuleInitialisationManager : IModuleInitialisationService
    {
        /// <summary>
        /// Gets the module catalog.
        /// </summary>
        IModuleCatalog GetModuleCatalog();

        /// <summary>
        /// Waits for the registered tasks to complete.
        /// </summary>
        void CompleteTasks();

        /// <summary>
        /// Publishes the ApplicationLoadingCompleteEvent.
        /// </summary>
        void LoadingComplete(IEventAggregator eventAggregator);
    }
}
