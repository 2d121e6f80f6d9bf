/*
 * Declares COM-visible callbacks whose handlers return a Task, so whoever raises an event can
 * await the answer; the token refresh event also returns a TokenRefreshResponse.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Talralio.Client.Module.Healthcare
{
    /// <summary>
    /// The callbacks the healthcare page raises through ScriptedMessageHandler; the view answers
    /// each one asynchronously.
    /// </summary>
    [ComVisible(true)]
    public interface IScriptedMethodsBoundObject
    {
        event Func<SendAppointmentEventArgs, Task> SendAppointmentRequested;

        event Func<OpenTaskAfterDocumentCreationEventArgs, Task> OpenTaskAfterDocumentCreationRequested;

        event Func<ScriptedMethodEventArgs, Task> OpenTaskRequested;

        event Func<IsAmbientOpenedEventArgs, Task> IsAmbientOpenedRequested;

        event Func<ScriptedMethodEventArgs, Task> ClearAppointmentRequested;

        event Func<ScriptedMethodEventArgs, Task> DiscardAmbientSessionRequested;

        /// <summary>
        /// Being a Func delegate, this event returns only the last subscriber's response when
        /// several are attached.
        /// </summary>
        event Func<ScriptedMethodEventArgs, Task<TokenRefreshResponse>> RefreshTokenRequested;
    }
}
