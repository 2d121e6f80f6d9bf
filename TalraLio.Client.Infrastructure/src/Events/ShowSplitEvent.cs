using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.PubSubEvents;
namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ShowSplitEvent : PubSubEvent<ShowSplitEventArgs>
    {
    }

    [ExcludeFromCodeCoverage]
    public class ShowSplitEventArgs
    {
        /// <summary>
        /// This is System.Threading.Tasks.Task, the only Task type this file imports.
        /// </summary>
        public Task Task { get; set; }
    }
}
