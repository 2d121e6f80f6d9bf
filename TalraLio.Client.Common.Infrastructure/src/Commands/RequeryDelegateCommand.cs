/*
 * A Prism DelegateCommand that holds its CanExecuteChanged subscribers through weak references and
 * notifies them on a chosen Dispatcher. This lets a raise from a background thread reach UI
 * handlers on the dispatcher's thread. A null dispatcher falls back to the application's
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Client.Common.Infrastructure.Commands
{
    [ExcludeFromCodeCoverage]
    public class RequeryDelegateCommand<T> : DelegateCommand<T>
    {
        private readonly Dispatcher _dispatcher;

        private List<WeakReference> _canExecuteChangedHandlers;


        public RequeryDelegateCommand(Action<T> executeMethod,
            Func<T, bool> canExecuteMethod,
            Dispatcher dispatcher)
            : base(executeMethod, canExecuteMethod)
        {
            if (dispatcher == null)
            {
                // Requires Application.Current to be set, so a null dispatcher only works inside a
                // running WPF application.
                _dispatcher = Application.Current.Dispatcher;
            }
            else
            {
                _dispatcher = dispatcher;
            }
        }

        public override event EventHandler CanExecuteChanged
        {
            // The ref lets Prism's manager create the list on the first subscription, and 2 is the
            // capacity it starts that list with.
            add => WeakEventHandlerManager.AddWeakReferenceHandler(ref _canExecuteChangedHandlers, value, 2);
            remove => WeakEventHandlerManager.RemoveWeakReferenceHandler(_canExecuteChangedHandlers, value);
        }

        protected override void OnCanExecuteChanged()
        {
            WeakEventHandlerManager.CallWeakReferenceHandlers(this, _canExecuteChangedHandlers, _dispatcher);
        }
    }
}
