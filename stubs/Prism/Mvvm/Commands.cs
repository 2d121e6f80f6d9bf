// Stand-in for Prism 5 Microsoft.Practices.Prism.Commands (DelegateCommand, DelegateCommand<T>, CompositeCommand,
// WeakEventHandlerManager): written from the calls in TalraLio's parts; commands execute for real.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

namespace Microsoft.Practices.Prism.Commands
{
    public static class WeakEventHandlerManager
    {
        public static void AddWeakReferenceHandler(ref List<WeakReference> handlers, EventHandler handler, int defaultListSize)
        {
            if (handlers == null) handlers = defaultListSize > 0 ? new List<WeakReference>(defaultListSize) : new List<WeakReference>();
            handlers.Add(new WeakReference(handler));
        }

        public static void RemoveWeakReferenceHandler(List<WeakReference> handlers, EventHandler handler)
        {
            if (handlers == null) return;
            handlers.RemoveAll(w => w.Target == null || (EventHandler)w.Target == handler);
        }

        public static void CallWeakReferenceHandlers(object sender, List<WeakReference> handlers) =>
            CallWeakReferenceHandlers(sender, handlers, null);

        public static void CallWeakReferenceHandlers(object sender, List<WeakReference> handlers, Dispatcher dispatcher)
        {
            if (handlers == null) return;
            handlers.RemoveAll(w => w.Target == null);
            foreach (var h in handlers.Select(w => (EventHandler)w.Target).Where(h => h != null).ToArray())
            {
                if (dispatcher != null && !dispatcher.CheckAccess()) dispatcher.BeginInvoke(h, sender, EventArgs.Empty);
                else h(sender, EventArgs.Empty);
            }
        }
    }

    public abstract class DelegateCommandBase : ICommand, IActiveAware
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;
        private bool _isActive;
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        protected DelegateCommandBase(Action<object> executeMethod, Func<object, bool> canExecuteMethod)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecute = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        /// <summary>
        /// Subscribers are kept by strong references in this stub, so a handler keeps its target
        /// alive for as long as the command lives, unlike Prism 5's DelegateCommandBase, which
        /// stores CanExecuteChanged handlers as weak references through WeakEventHandlerManager.
        /// </summary>
        public virtual event EventHandler CanExecuteChanged;

        protected virtual void OnCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null) return;
            if (_context != null && _context != SynchronizationContext.Current) _context.Post(_ => handler(this, EventArgs.Empty), null);
            else handler(this, EventArgs.Empty);
        }

        public void RaiseCanExecuteChanged() => OnCanExecuteChanged();

        void ICommand.Execute(object parameter) => Execute(parameter);
        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);

        protected void Execute(object parameter) => _execute(parameter);
        protected bool CanExecute(object parameter) => _canExecute(parameter);

        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value) return;
                _isActive = value;
                IsActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual event EventHandler IsActiveChanged;
    }

    public class DelegateCommand : DelegateCommandBase
    {
        public DelegateCommand(Action executeMethod) : this(executeMethod, () => true) { }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(o => executeMethod(), o => canExecuteMethod())
        {
            if (executeMethod == null || canExecuteMethod == null) throw new ArgumentNullException(nameof(executeMethod));
        }

        public virtual void Execute() => Execute(null);
        public virtual bool CanExecute() => CanExecute(null);
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, o => true) { }

        /// <summary>
        /// This stub accepts any T, whereas Prism 5's DelegateCommand&lt;T&gt; constructor throws
        /// InvalidCastException when T is a value type that is not Nullable.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(o => executeMethod(Cast(o)), o => canExecuteMethod(Cast(o)))
        {
            if (executeMethod == null || canExecuteMethod == null) throw new ArgumentNullException(nameof(executeMethod));
        }

        private static T Cast(object o) => o == null ? default(T) : (T)o;

        public virtual void Execute(T parameter) => base.Execute(parameter);
        public virtual bool CanExecute(T parameter) => base.CanExecute(parameter);
    }

    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> _commands = new List<ICommand>();
        private readonly bool _monitorCommandActivity;

        public CompositeCommand() { }

        public CompositeCommand(bool monitorCommandActivity) { _monitorCommandActivity = monitorCommandActivity; }

        public virtual void RegisterCommand(ICommand command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            if (command == this) throw new ArgumentException("A composite command cannot register itself.");
            lock (_commands)
            {
                if (_commands.Contains(command)) throw new InvalidOperationException("The command is already registered.");
                _commands.Add(command);
            }
            command.CanExecuteChanged += OnRegisteredCommandCanExecuteChanged;
            if (_monitorCommandActivity && command is IActiveAware aware) aware.IsActiveChanged += OnRegisteredCommandCanExecuteChanged;
            OnCanExecuteChanged();
        }

        public virtual void UnregisterCommand(ICommand command)
        {
            bool removed;
            lock (_commands) removed = _commands.Remove(command);
            if (!removed) return;
            command.CanExecuteChanged -= OnRegisteredCommandCanExecuteChanged;
            if (_monitorCommandActivity && command is IActiveAware aware) aware.IsActiveChanged -= OnRegisteredCommandCanExecuteChanged;
            OnCanExecuteChanged();
        }

        /// <summary>A copy of the registered commands.</summary>
        public IList<ICommand> RegisteredCommands
        {
            get { lock (_commands) return _commands.ToList(); }
        }

        private void OnRegisteredCommandCanExecuteChanged(object sender, EventArgs e) => OnCanExecuteChanged();

        protected virtual bool ShouldExecute(ICommand command) =>
            !_monitorCommandActivity || !(command is IActiveAware aware) || aware.IsActive;

        public virtual bool CanExecute(object parameter)
        {
            bool any = false;
            foreach (var command in RegisteredCommands.Where(ShouldExecute))
            {
                if (!command.CanExecute(parameter)) return false;
                any = true;
            }
            return any;
        }

        public virtual void Execute(object parameter)
        {
            var queue = new Queue<ICommand>(RegisteredCommands.Where(ShouldExecute));
            while (queue.Count > 0) queue.Dequeue().Execute(parameter);
        }

        /// <summary>
        /// This stub holds subscribers strongly, whereas Prism 5's CompositeCommand keeps
        /// CanExecuteChanged handlers as weak references through WeakEventHandlerManager.
        /// </summary>
        public virtual event EventHandler CanExecuteChanged;

        protected virtual void OnCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
