using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace TalraLio.Client.Common.Infrastructure.Presentation
{
    /// <summary>
    /// IApplicationDispatcherWrapper over the application's dispatcher (or, without an
    /// application, the dispatcher of the thread that made it).
    /// </summary>
    public class ApplicationDispatcherWrapper : IApplicationDispatcherWrapper
    {
        private readonly Dispatcher _dispatcher;

        public ApplicationDispatcherWrapper()
        {
            _dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        }

        public void Invoke(Action action)
        {
            _dispatcher.Invoke(action);
        }

        public void BeginInvoke(Action action)
        {
            _dispatcher.BeginInvoke(action);
        }

        public void BeginInvoke(DispatcherPriority priority, Action action)
        {
            _dispatcher.BeginInvoke(priority, action);
        }

        public bool CheckAccess()
        {
            return _dispatcher.CheckAccess();
        }

        public Task<TResult> InvokeAsync<TResult>(Func<TResult> action)
        {
            return _dispatcher.InvokeAsync(action).Task;
        }
    }
}
