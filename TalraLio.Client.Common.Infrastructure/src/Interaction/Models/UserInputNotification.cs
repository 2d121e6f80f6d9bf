/*
 * Single-value input dialog model: the view writes InputValue, OK is enabled only for non-blank
 * text, and pressing OK runs the optional ValidationCallback before closing. Cancel runs
 * CancelCallback, then CloseCallback. Button labels default to the localized OK and Cancel texts,
 * and IsInputFocused notifies the view through the base class's property change support.
 */
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Windows.Input;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    public class UserInputNotification : BindableBase, IUserInputNotification
    {
        public UserInputNotification()
        {
            OkLabel = Resources.NotificationOkText;
            CancelLabel = Resources.NotificationCancelText;
        }

        public string Caption { get; set; }

        public string ImageSource { get; set; }

        public string InputLabel { get; set; }

        public string OkLabel { get; set; }

        public string CancelLabel { get; set; }

        public Func<string, bool> ValidationCallback { get; set; }

        public Action CloseCallback { get; set; }

        public Action CancelCallback { get; set; }

        public bool UseGreenSaveButton { get; set; }

        private string _value;
        /// <summary>
        /// Each edit makes OkCommand re-check CanExecuteOk, so the button's enabled state follows
        /// the text.
        /// </summary>
        public string InputValue
        {
            get => _value; set
            {
                _value = value;
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        private ICommand _okCommand;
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

        private ICommand _cancelCommad;
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommad == null)
                {
                    _cancelCommad = new DelegateCommand(ExecuteCancel);
                }

                return _cancelCommad;
            }
        }

        private void ExecuteOk()
        {
            // With no callback, ValidationError keeps its earlier value, and that value alone then
            // decides whether the dialog closes.
            if (ValidationCallback != null)
            {
                ValidationError = !ValidationCallback(InputValue);
            }

            // Failed validation keeps the dialog open; ValidationError raises no change
            // notification of its own.
            if (!ValidationError)
            {
                CloseCallback?.Invoke();
            }
        }

        private void ExecuteCancel()
        {
            CancelCallback?.Invoke();
            CloseCallback?.Invoke();
        }

        /// <summary>
        /// Whitespace-only text such as "  " counts as empty and disables OK.
        /// </summary>
        private bool CanExecuteOk()
        {
            return !string.IsNullOrWhiteSpace(InputValue);
        }

        public bool ValidationError { get; set; }

        private bool _isInputFocused;

        public bool IsInputFocused
        {
            get => _isInputFocused;
            set
            {
                _isInputFocused = value;
                OnPropertyChanged(() => IsInputFocused);
            }
        }

        public string Title { get; set; }

        public object Content { get; set; }
    }
}
