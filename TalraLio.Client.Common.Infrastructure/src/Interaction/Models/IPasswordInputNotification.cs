/*
 * Declares the context a password prompt is raised with: display labels and image, the typed
 * values, callbacks and commands. InteractionRequestService raises it without a completion
 * callback, so the caller reads the outcome from these members.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    /// <summary>
    /// Asks the user for a password (and its confirmation when a new one is set).
    /// </summary>
    public interface IPasswordInputNotification : INotification
    {
        string Caption { get; set; }

        string ImageSource { get; set; }

        string InputLabel { get; set; }

        string ConfirmLabel { get; set; }

        string OkLabel { get; set; }

        string CancelLabel { get; set; }

        Func<string, bool> ValidationCallback { get; set; }

        Action CloseCallback { get; set; }

        bool NewPassword { get; set; }

        Action CancelCallback { get; set; }

        /// <summary>
        /// ValidationError and ErrorString are read-only here, so only the implementation sets
        /// them.
        /// </summary>
        bool ValidationError { get; }

        string ErrorString { get; }

        string InputValue { get; set; }

        string ConfirmValue { get; set; }

        ICommand OkCommand { get; }

        ICommand CancelCommand { get; }
    }
}
