using System;
using System.Windows;
using System.Windows.Threading;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Common.Infrastructure.Wrappers
{
    /// <summary>
    /// IDispatcher over a WPF Dispatcher: the application's (or, without an application, the
    /// creating thread's) when made by the container, or the one given by DispatcherProvider.
    /// </summary>
    public class DispatcherWrapper : IDispatcher
    {
        private readonly Dispatcher _dispatcher;

        public DispatcherWrapper()
            : this(Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher)
        {
        }

        internal DispatcherWrapper(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        }

        public void Invoke(Action action)
        {
            _dispatcher.Invoke(action);
        }

        public DispatcherOperation InvokeAsync(Action action)
        {
            return _dispatcher.InvokeAsync(action);
        }

        public DispatcherOperation InvokeAsync(Action action, DispatcherPriority priority)
        {
            return _dispatcher.InvokeAsync(action, priority);
        }

        public bool CheckAccess()
        {
            return _dispatcher.CheckAccess();
        }

        public void Run()
        {
            // Dispatcher.Run pumps the calling thread's dispatcher, which is this one when the
            // wrapper was made on that thread (DispatcherProvider.GetDispatcher).
            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("A dispatcher can only be run on its own thread.");
            }

            Dispatcher.Run();
        }

        public void Shutdown()
        {
            _dispatcher.InvokeShutdown();
        }
    }

    /// <summary>
    /// Gives the dispatcher of the thread that asks (creating one for a new thread).
    /// </summary>
    public class DispatcherProvider : IDispatcherProvider
    {
        public IDispatcher GetDispatcher()
        {
            return new DispatcherWrapper(Dispatcher.CurrentDispatcher);
        }
    }
}
