/*
 * Drives ErrorDispatcher with a recording notification dispatcher and a minimal session whose
 * rights service denies every right. Each test picks an error code and a task action. It then
 * checks the kind of notification sent and its title, caption and content against the resource
 * strings, or it compares GetNotificationMessages with what DispatchTaskError actually sends.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Core;
using Xunit;
using Resources = TalraLio.Client.Common.Infrastructure.Properties.Resources;

namespace TalraLio.UI.Tests
{
    // ErrorDispatcher: a task error becomes the user's message of the right severity.
    public class ErrorDispatcherTests
    {
        [Fact]
        public void Offline_unlock_is_shown_as_a_warning_with_the_offline_text()
        {
            var sent = new SentNotifications();

            // The first argument is null; only the error code and the action decide the message
            // here.
            new ErrorDispatcher(sent, new Session()).DispatchTaskError(null, ErrorCode.ClientOffline, TaskAction.Unlock);

            // Assert.Single requires exactly one notification; the tuple splits it into kind tag,
            // title, caption and content.
            var (kind, title, caption, content) = Assert.Single(sent.Items);
            Assert.Equal("warning", kind);
            Assert.Equal(Resources.ClientTitle, title);
            Assert.Equal(Resources.TaskCantBeUnlockedCaption, caption);
            Assert.Equal(Resources.TaskUnlockOfflineCaption, content);
            // Guards the comparison above, since equal captions could otherwise both be empty.
            Assert.False(string.IsNullOrEmpty(caption));
        }

        [Fact]
        public void Recall_while_not_connected_gets_the_offline_recall_text()
        {
            var sent = new SentNotifications();

            // A different code from the unlock test, NotConnected, is also treated as offline
            // here.
            new ErrorDispatcher(sent, new Session()).DispatchTaskError(null, ErrorCode.NotConnected, TaskAction.Recall);

            var (kind, _, caption, content) = Assert.Single(sent.Items);
            Assert.Equal("warning", kind);
            Assert.Equal(Resources.TaskCannotBeRecalledOfflineCaption, caption);
            Assert.Equal(Resources.TaskCannotBeRecalledOfflineContent, content);
        }

        [Fact]
        public void Password_protected_task_and_no_default_priority_are_warnings_and_an_unlisted_code_gives_the_action_message()
        {
            var sent = new SentNotifications();
            var dispatcher = new ErrorDispatcher(sent, new Session());

            // GetNotificationMessages only builds the message and sends nothing, so sent.Items
            // stays empty until the dispatch below.
            var protectedTask = dispatcher.GetNotificationMessages(null, ErrorCode.TaskPasswordProtected, TaskAction.Open);
            Assert.Equal(Client.Common.Infrastructure.Interaction.Models.MessageType.Warning, protectedTask.MessageType);
            Assert.Equal(Resources.TaskPasswordProtectedContent, protectedTask.Content);
            // A task created with no priority to default to (018 TaskService's DefaultPriorityUnspecified) gets the default priority message.
            Assert.Equal(Resources.DefaultPriorityUnspecifiedContent, dispatcher.GetNotificationMessages(null, ErrorCode.DefaultPriorityUnspecified, TaskAction.Create).Content);

            // Success has no message of its own, so this yields the generic message for the open
            // action.
            var unlisted = dispatcher.GetNotificationMessages(null, ErrorCode.Success, TaskAction.Open);
            // The overload that takes only the action must send that same generic message; Item3
            // is the caption.
            dispatcher.DispatchTaskError(TaskAction.Open);
            Assert.Equal(Assert.Single(sent.Items).Item3, unlisted.Caption);
        }

        /// <summary>
        /// Records each call as a kind tag with its three strings; callbacks are ignored.
        /// </summary>
        private sealed class SentNotifications : INotificationDispatcher
        {
            public List<(string, string, string, string)> Items { get; } = new List<(string, string, string, string)>();

            public void SendErrorNotification(string title, string caption, string content, Action<INotification> callback = null) => Items.Add(("error", title, caption, content));

            public void SendWarningNotification(string title, string caption, string content, Action<INotification> callback = null) => Items.Add(("warning", title, caption, content));

            public void SendInformationNotification(string title, string caption, string content, Action<INotification> callback = null) => Items.Add(("information", title, caption, content));
        }

        /// <summary>
        /// Denies every right; its events are never raised.
        /// </summary>
        private sealed class Rights : IUserRightService
        {
            public bool UserHasRight(Guid rightId) => false;

            public bool UserHasAllRights(ICollection<Guid> rightIds) => false;

            public bool UserHasSubsetOfRights(ICollection<Guid> rightIds) => false;

            public event RightsModifiedHandler RightsModified;

            public event Action<bool> EnableTokenRenewal;
        }

        // Only GetService is used by ErrorDispatcher.
        private sealed class Session : ISession
        {
            /// <summary>
            /// Casting through object compiles for any T but succeeds only when T is
            /// IUserRightService, the one service these tests let ErrorDispatcher obtain.
            /// </summary>
            public T GetService<T>() where T : IClientService => (T)(object)new Rights();

            public Guid UserId => Guid.Empty;

            /// <summary>
            /// Every member besides GetService and UserId throws NotSupportedException, so any
            /// other use fails the test at once.
            /// </summary>
            public TalraLio.Client.API.Comms.Session.ISessionInfo SessionInfo => throw new NotSupportedException();

            public TalraLio.Client.API.Logging.ILogger Logger => throw new NotSupportedException();

            public TalraLio.Core.Authentication.AuthenticationResult Logon(TalraLio.Core.Credentials.ICredentials credentials, int locale) => throw new NotSupportedException();

            public void LogOff() => throw new NotSupportedException();

            public void LogOut() => throw new NotSupportedException();

            public void Reconnect() => throw new NotSupportedException();

            public TalraLio.Client.API.Services.Models.CompatibilityCheckResult PerformBackendCompatibilityCheck() => throw new NotSupportedException();

            public event ConnectionStatusChangedHandler ConnectionStatusChanged;

            public event EventHandler<TalraLio.Client.API.Comms.Session.ConnectionRecoveryChangedArgs> ConnectionRecoveryChanged;

            public event Action<TalraLio.Client.API.Comms.Session.States.State> StateChanged;

            public TalraLio.Client.API.Services.Models.ClientSettings GetClientSettings() => throw new NotSupportedException();
        }
    }
}
