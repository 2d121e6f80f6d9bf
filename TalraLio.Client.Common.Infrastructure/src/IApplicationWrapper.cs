using System;
using System.Windows.Threading;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// The running application: its dispatcher, active window and shutdown.
    /// </summary>
    public interface IApplicationWrapper
    {
        void Shutdown();

        Dispatcher CurrentDispatcher { get; }

        IWindowWrapper ActiveWindow { get; }

        void TryBeginInvoke(Action action);
    }
}
