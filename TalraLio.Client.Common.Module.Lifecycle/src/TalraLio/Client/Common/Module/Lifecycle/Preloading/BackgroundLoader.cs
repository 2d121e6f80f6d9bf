/*
 * Starts every injected preloader at once and waits for all of them. A LoggedInEvent cancels each
 * preloader through its CancelPreloading method.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Module.Lifecycle.Preloading
{
    public class BackgroundLoader : IBackgroundLoader
    {
        private readonly IList<IPreloader> _preloaders;
        private readonly IEventAggregator _eventAggregator;

        public BackgroundLoader(IList<IPreloader> preloaders, IEventAggregator eventAggregator)
        {
            _preloaders = preloaders;
            _eventAggregator = eventAggregator;
        }

        public async Task<bool[]> Start()
        {
            // Select is lazy, so no StartPreloading call happens until Task.WhenAll enumerates the
            // sequence. That is after the login subscription below has been made.
            IEnumerable<Task<bool>> preloads = _preloaders.Select(x => x.StartPreloading());
            _eventAggregator.GetEvent<LoggedInEvent>().Subscribe(LoggedIn);
            // Results follow the list order, so three preloaders give a three-element array. An
            // empty list gives an empty array at once.
            return await Task.WhenAll(preloads);
        }

        private void LoggedIn(LoggedInEventArgs loggedInEventArgs)
        {
            foreach (IPreloader preloader in _preloaders)
            {
                preloader.CancelPreloading();
            }
        }
    }
}
