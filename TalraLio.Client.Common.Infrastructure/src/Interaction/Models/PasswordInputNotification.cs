/*
 * Password prompt model bound to a dialog: the view writes InputValue and ConfirmValue, and the OK
 * and Cancel commands decide whether to close through CloseCallback. In new-password mode OK first
 * checks that both fields are filled and equal; otherwise OK is enabled only for non-blank input.
 * A local error is reported through ErrorString, and ValidationCallback runs only when there is
 * none; a false result sets ValidationError and a general password error. The dialog closes only
 * when ErrorString ends empty.
 */
using System;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    public class PasswordInputNotification : Notification, IPasswordInputNotification, INotifyPropertyChanged
    {
        private ICommand _okCommand;
        private ICommand _cancelCommand;
        private string _inputValue;
        private string _confirmValue;
        private bool _validationError;
        private string _errorString;

        public string Caption { get; set; }

        public string ImageSource { get; set; }

        public string InputLabel { get; set; }

        public string ConfirmLabel { get; set; }

        public string OkLabel { get; set; }

        public string CancelLabel { get; set; }

        public Func<string, bool> ValidationCallback { get; set; }

        public Action CloseCallback { get; set; }

        public bool NewPassword { get; set; }

        public Action CancelCallback { get; set; }

        public bool ValidationError
        {
            get => _validationError;
            set
            {
                _validationError = value;
                this.OnPropertyChanged(nameof(ValidationError));
            }
        }

        public string ErrorString
        {
            get => _errorString;
            set
            {
                _errorString = value;
                this.OnPropertyChanged(nameof(ErrorString));
            }
        }

        /// <summary>
        /// Each edit makes OkCommand re-query CanExecuteOk, which depends on this value.
        /// </summary>
        public string InputValue
        {
            get => _inputValue;
            set
            {
                _inputValue = value;
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public string ConfirmValue
        {
            get => _confirmValue;
            set
            {
                _confirmValue = value;
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Built on first read, so the property setters and the view share the same command
        /// instance.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new DelegateCommand(ExecuteOk, CanExecuteOk);
                }

                return _okCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(ExecuteCancel);
                }

                return _cancelCommand;
            }
        }

        private void ExecuteOk()
        {
            // Cleared first so a message from an earlier attempt does not block this one.
            ErrorString = string.Empty;

            if (NewPassword)
            {
                // Example: input "abc" with confirm "" gives the blank-input error; "abc" with
                // "abd" gives the mismatch error.
                if (string.IsNullOrEmpty(InputValue) || string.IsNullOrEmpty(ConfirmValue))
                {
                    ErrorString = Resources.PasswordBlankInput;
                }
                else if (InputValue != ConfirmValue && ErrorString == string.Empty)
                {
                    ErrorString = Resources.PasswordMismatch;
                }

            }

            // The caller's check receives only InputValue, not the confirmation, and runs only
            // after the local checks pass.
            if (string.IsNullOrEmpty(ErrorString) && ValidationCallback != null)
            {
                ValidationError = !ValidationCallback(InputValue);
                if (ValidationError)
                {
                    ErrorString = Resources.PasswordError;
                }
            }

            // Any error leaves the dialog open with ErrorString shown.
            if (ErrorString == string.Empty)
            {
                CloseCallback?.Invoke();
            }
        }

        private bool CanExecuteOk()
        {
            // OK stays enabled in new-password mode, so empty fields are reported by ExecuteOk as
            // a message instead of a disabled button.
            if (NewPassword)
            {
                return true;
            }

            return !string.IsNullOrWhiteSpace(InputValue);
        }

        /// <summary>
        /// CancelCallback runs before CloseCallback, so the caller handles the cancel before the
        /// dialog is closed.
        /// </summary>
        private void ExecuteCancel()
        {
            CancelCallback?.Invoke();
            CloseCallback?.Invoke();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
