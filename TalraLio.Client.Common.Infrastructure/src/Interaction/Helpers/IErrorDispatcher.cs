/*
 * Declares how task errors reach the user: dispatched with or without the task and error code, or
 * built into message contents without being shown.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Core;
using Prism = Microsoft.Practices.Prism;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Helpers
{
    /// <summary>
    /// Turns a task error into a message for the user and shows it.
    /// </summary>
    public interface IErrorDispatcher
    {
        /// <summary>
        /// The callback and ApiException are optional, and the action names the failed operation.
        /// </summary>
        void DispatchTaskError(Task task, ErrorCode errorCode, TaskAction action, Action<Prism.Interactivity.InteractionRequest.INotification> callback = null, ApiException apiException = null);

        /// <summary>
        /// Takes only the action, with no task or error code.
        /// </summary>
        void DispatchTaskError(TaskAction action, Action<Prism.Interactivity.InteractionRequest.INotification> callback = null);

        /// <summary>
        /// Returns the message contents where the Dispatch methods return nothing.
        /// </summary>
        IErrorMessageContents GetNotificationMessages(Task task, ErrorCode errorCode, TaskAction action, Action<Prism.Interactivity.InteractionRequest.INotification> callback = null, ApiException apiException = null);
    }
}
