/*
 * Declares the context of a one-line text prompt. RaiseUserInputInteraction passes no completion
 * callback, so the caller learns the outcome from InputValue and the close and cancel callbacks.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    /// <summary>
    /// Asks the user for a line of text, validated before it is accepted.
    /// </summary>
    public interface IUserInputNotification : INotification
    {
        string Caption { get; set; }

        string ImageSource { get; set; }

        string InputLabel { get; set; }

        string OkLabel { get; set; }

        string CancelLabel { get; set; }

        Func<string, bool> ValidationCallback { get; set; }

        Action CloseCallback { get; set; }

        Action CancelCallback { get; set; }

        bool UseGreenSaveButton { get; set; }

        string InputValue { get; set; }

        ICommand OkCommand { get; }

        ICommand CancelCommand { get; }

        /// <summary>
        /// Unlike the password prompt, ValidationError here can also be set from outside, and so
        /// can IsInputFocused.
        /// </summary>
        bool ValidationError { get; set; }

        bool IsInputFocused { get; set; }
    }
}
