/*
 * Contract for starting background preloading. The returned task yields an array of boolean
 * results.
 */
using System.Threading.Tasks;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Module.Lifecycle.Preloading
{
    public interface IBackgroundLoader
    {
        Task<bool[]> Start();
    }
}
