namespace TalraLio.Client.Common.Infrastructure.Unity
{
    using System.Threading.Tasks;

    /// <summary>
    /// Offers a method to register new tasks that will need to be completed before loading complete is fired.
    /// </summary>
    public interface IModuleInitialisationService
    {
        /// <summary>
        /// Adds a task to the list of tasks that need to complete before application loading is shown as complete.
        /// </summary>
        void AddInitialisationTask(Task task);
    }
}
