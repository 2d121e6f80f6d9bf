namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using TalraLio.Client.API.Model;

    /// <summary>
    /// Interface for task events args.
    /// </summary>
    public interface ITaskEventArgs
    {
        /// <summary>
        /// This Task is the API model type, not System.Threading.Tasks.Task.
        /// </summary>
        Task Task { get; set; }

        bool IsDisconnected { get; set; }
    }
}
