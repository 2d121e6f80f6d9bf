using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Unity;

namespace TalraLio.Client.Common.Infrastructure.Presentation
{
    /// <summary>
    /// IApplicationDispatcherWrapper over the given dispatcher, else the application's (or, without
    /// an application, the dispatcher of the thread that made it). The container uses the
    /// parameterless constructor.
    /// </summary>
    public class ApplicationDispatcherWrapper : IApplicationDispatcherWrapper
    {
        private readonly Dispatcher _dispatcher;

        [InjectionConstructor]
        public ApplicationDispatcherWrapper()
            : this(null)
        {
        }

        public ApplicationDispatcherWrapper(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher ?? Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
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
