/*
 * Two ICommand adapters that forward Execute and CanExecute to supplied delegates: one passes the
 * command parameter on as T, the other ignores it. With no canExecute delegate, a command always
 * counts as enabled. CanExecuteChanged is wired to WPF's CommandManager.RequerySuggested, so bound
 * controls re-query whenever the command manager suggests it; the commands never raise the event
 * themselves.
 */
using System;
using System.Windows.Input;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    public class RelayCommand<T> : ICommand
    {
        #region Fields

        private readonly Predicate<T> _canExecute;
        private readonly Action<T> _execute;

        #endregion Fields

        #region Constructors

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            // Only execute is required. canExecute may be null.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion Constructors

        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // The parameter is cast straight to T. A null parameter with a value-type T throws
            // NullReferenceException, and a parameter of another type throws InvalidCastException.
            return _canExecute == null || _canExecute((T)parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Subscribing goes straight to the global RequerySuggested event, so these commands
            // have no way of raising a change of their own.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // The same direct cast as in CanExecute applies to the parameter.
            _execute((T)parameter);
        }

        #endregion ICommand Members
    }

    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException("execute");
            _canExecute = canExecute;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // The parameter is ignored, and a null delegate means always enabled.
            return _canExecute == null || _canExecute();
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // The parameter is ignored.
            _execute();
        }
    }
}
