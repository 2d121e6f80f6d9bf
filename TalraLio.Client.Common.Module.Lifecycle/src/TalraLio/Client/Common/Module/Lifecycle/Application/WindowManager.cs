/*
 * Shows the application shell once a LoggedInEvent arrives. Initialise subscribes to the event,
 * and the handler calls Show on the injected shell.
 */
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Module.Lifecycle.Application
{
    public interface IWindowManager
    {
        void Initialise();
    }

    public class WindowManager : IWindowManager
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IShell _shell;
        private readonly IThreadOptionProvider _threadOptionProvider;

        public WindowManager(IEventAggregator eventAggregator,
            TalraLio.Client.Common.Infrastructure.Interfaces.IShell applicationShell,
            IThreadOptionProvider threadOptionProvider)
        {
            _eventAggregator = eventAggregator;
            _shell = applicationShell;
            _threadOptionProvider = threadOptionProvider;
        }

        public void Initialise()
        {
            // Delivery uses the provider's UserInterface thread option, so Show runs on the thread
            // that option selects rather than on the publisher's thread. Every later LoggedInEvent
            // shows the shell again.
            _eventAggregator.GetEvent<LoggedInEvent>().Subscribe(ShowShell, _threadOptionProvider.UserInterface);
        }

        private void ShowShell(LoggedInEventArgs args)
        {
            _shell.Show();
        }
    }
}
