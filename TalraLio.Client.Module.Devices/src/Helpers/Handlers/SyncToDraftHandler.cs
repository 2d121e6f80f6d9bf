/*
 * Imports device dictations straight into draft tasks with no user prompt. The constructor
 * subscribes to the device sync's dictation-ready event. Each ready dictation is matched to a
 * base-class task by index, filled in and sent. Dispose detaches the handler again.
 */
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Infrastructure.Dialogs;
using TalraLio.Client.Module.Devices.Interfaces;
using TalraLio.Client.Module.Devices.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Linq;
using TalraLio.Devices.Configuration.Model;
using System;

namespace TalraLio.Client.Module.Devices.Helpers.Handlers
{
    public class SyncToDraftHandler : BaseHandler
    {
        public SyncToDraftHandler(IDeviceSync deviceSync, ISession session, IDialogService dialogService, IProgressDialogService progressDialogService,
                                  IEventAggregator eventAggregator, IErrorDispatcher errorDispatcher, IApplicationDispatcherWrapper dispatcher,
                                  ITaskValidation taskValidation, IPortableDeviceConfiguration configuration, IDateTimeWrapper dateTimeWrapper) : base(deviceSync, session, dialogService, progressDialogService,
                                  eventAggregator, errorDispatcher, dispatcher, taskValidation, configuration, dateTimeWrapper)
        {
            // The subscription made here is only removed in Dispose(true).
            _deviceSync.OnDictationReady += DeviceSync_OnDictationReady;
        }

        private void DeviceSync_OnDictationReady(object sender, DeviceSyncDictationReadyEventArgs e)
        {
            // Index from the device is the key into the inherited task list, and an unknown index
            // leaves the event ignored.
            var task = _tasks.FirstOrDefault(t => t.Index == e.Index);
            if (task != null)
            {
                task.Length = e.Length;
                task.FileName = e.ImportedFilename;
                task.OriginalFileName = e.OriginalFilename;
                // This flag is the only difference from the prompting handler's dictation-ready
                // handling.
                task.Draft = true;
                SendTask(task);
            }
        }

        /// <summary>
        /// Unsubscribing first stops the device sync from still holding and calling this handler
        /// after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _deviceSync.OnDictationReady -= DeviceSync_OnDictationReady;
            }
            base.Dispose(disposing);
        }
    }
}
