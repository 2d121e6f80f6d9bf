/*
 * Runs attachment add-in discovery through the add-in host and shares the outcome in two ways: a
 * task completion source exposed as AddInDiscoveryTask for awaiters, and the AddIns list filled by
 * SetIntegrations. Initialise attaches both continuations before it starts the host's task. When
 * discovery reports load failures, the failed add-ins' names are joined into an error
 * notification, which is published only after a ShellLoadedEvent has signalled the wait handle
 * created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Properties;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.AddIns.Attachments.Host;
using TalraLio.Client.AddIns.Common;

namespace TalraLio.Client.Module.Attachments
{
    public class AddInManager : IAttachmentAddInManager
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IAttachmentAddInHost _addinHost;
        private readonly ITaskFactory _taskFactory;
        /// <summary>
        /// Set by the ShellLoadedEvent subscription. Because it auto-resets, each signal releases a
        /// single WaitOne and then clears.
        /// </summary>
        private readonly AutoResetEvent _shellLoadedEvent;
        private readonly TaskCompletionSource<IAttachmentsAddIn[]> _addInDiscoveryTaskCompletion;
        private readonly IClientApplication _application;

        public AddInManager(IAttachmentAddInHost addinHost, IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider, ITaskFactory taskFactory, IClientApplication application)
        {
            _application = application;
            _eventAggregator = eventAggregator;
            _addinHost = addinHost;
            _taskFactory = taskFactory;

            _shellLoadedEvent = new AutoResetEvent(false);

            // Subscribed in the constructor, so a ShellLoadedEvent raised before Initialise still
            // leaves the handle signalled for a later wait.
            _eventAggregator.GetEvent<ShellLoadedEvent>().Subscribe(args =>
            {
                _shellLoadedEvent.Set();
            }, threadOptionProvider.Background);

            // Set up the task completion source. Used to let anyone waiting for add in discovery know when it is complete.
            _addInDiscoveryTaskCompletion = new TaskCompletionSource<IAttachmentsAddIn[]>();
        }

        public void Initialise()
        {
            var addInDiscoveryTask = _addinHost.InitialiseAddinsAsync();

            //Used to to let awaiters know that add-in discovery has completed.
            addInDiscoveryTask
                .ContinueWith(x =>
                {
                    // Faulted is checked before cancelled. A null Exception falls back to a plain
                    // Exception, so SetException never receives null. A completed task passes its
                    // add-ins on as an array.
                    if (x.IsFaulted)
                        _addInDiscoveryTaskCompletion.SetException(x.Exception ?? new Exception());
                    else if (x.IsCanceled)
                        _addInDiscoveryTaskCompletion.SetCanceled();
                    else
                        _addInDiscoveryTaskCompletion.SetResult(x.Result.AddIns.ToArray());
                });

            // A second continuation hands the whole AddInResult, including its Exception, to
            // SetIntegrations through the injected task factory.
            _taskFactory.ContinueWith(addInDiscoveryTask, x => { SetIntegrations(x.Result); });

            // Start comes last so that both continuations are already attached. Task.Start throws
            // if the host's task has already been started.
            addInDiscoveryTask.Start();
        }

        public List<IAttachmentsAddIn> AddIns { get; private set; }
        /// <summary>
        /// This is false both before discovery finishes and when discovery found no add-ins,
        /// because AddIns is still null in both cases.
        /// </summary>
        public bool AddInsAvailable => AddIns != null && AddIns.Any();
        public Task<IAttachmentsAddIn[]> AddInDiscoveryTask => _addInDiscoveryTaskCompletion.Task;

        private void SetIntegrations(AddInResult<IAttachmentsAddIn> integrations)
        {
            if (integrations.Exception != null)
            {
                var sb = new StringBuilder();
                // Only AddInLoadException entries add names. Other inner exceptions still raise
                // the notification but add no line. For example, failed add-ins A and B produce "-
                // A", a newline, "- B" and a newline.
                foreach (var ex in integrations.Exception.InnerExceptions.OfType<AddInLoadException>())
                {
                    sb.Append(string.Format("{0}{1}{2}", "- ", ex.AddInName, Environment.NewLine));
                }

                PublishFailedAddInsNotification(sb.ToString());
            }

            // An empty result leaves AddIns unchanged, so any earlier list or null remains.
            if (!integrations.AddIns.Any())
                return;

            AddIns = integrations.AddIns;
        }

        private void PublishFailedAddInsNotification(string message)
        {
            // Blocks the calling thread until the shell has loaded, and consumes the signal.
            _shellLoadedEvent.WaitOne();

            var notificationEvent = _eventAggregator.GetEvent<NotificationEvent>();
            var notification = new DetailedNotification
            {
                Title = _application.Application == TalraLioApplication.Pentana
                    ? Resources.ClientTitle
                    : Resources.TalraLioNowTitle,
                Caption = Properties.Resources.AddInLoader_ErrorLoadingAddinsTitle,
                Content = string.Format(
                    Properties.Resources.AddInLoader_ErrorLoadingAddinsContent,
                    message),
                MessageType = MessageType.Error
            };

            notificationEvent.Publish(notification);
        }
    }
}
