using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// Wrapper of the <see cref="Application"/> class inorder to provide 
    /// substitute class during tests
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ApplicationWrapper : IApplicationWrapper
    {
        /// <summary>
        /// Shutdown the application if it hasn't been shutdown already.
        /// </summary>
        public virtual void Shutdown()
        {
            if (Application.Current != null)
            {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Get a reference to the current dispatcher
        /// </summary>
        public virtual Dispatcher CurrentDispatcher => Application.Current.Dispatcher;

        public IWindowWrapper ActiveWindow
        {
            get
            {
                // Only a window that currently has focus is wrapped; with no application or no
                // active window this returns null rather than throwing.
                Window window = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
                return window != null ? new WindowWrapper(window) : null;
            }
        }

        /// <summary>
        /// async void, so the caller cannot await completion and any exception thrown by the action
        /// is not returned to it.
        /// </summary>
        public async void TryBeginInvoke(Action action)
        {
            if (action == null)
            {
                return;
            }

            // Without a dispatcher, as in tests, the action runs synchronously on the calling
            // thread instead of being queued at Background priority.
            if (Application.Current?.Dispatcher != null)
            {
                await
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
            }
            else
            {
                action();
            }
        }
    }
}
