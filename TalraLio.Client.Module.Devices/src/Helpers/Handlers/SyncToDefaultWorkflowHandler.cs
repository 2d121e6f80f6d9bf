/*
 * Turns each dictation the device reports as ready into a task. The event's index is matched to an
 * entry in the base task list, the length and file names are copied onto it, and the task goes to
 * the base class's SendTask. The extra subscription made in the constructor is removed in the
 * Dispose override before the base removes its own.
 */
using System;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Properties;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Infrastructure.Dialogs;
using TalraLio.Client.Module.Devices.Model;
using TalraLio.Devices.Configuration.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using IErrorDispatcher = TalraLio.Client.Common.Infrastructure.Interaction.Helpers.IErrorDispatcher;
using ITaskValidation = TalraLio.Client.Common.Infrastructure.Interaction.Helpers.ITaskValidation;

namespace TalraLio.Client.Module.Devices.Helpers.Handlers
{
    public class SyncToDefaultWorkflowHandler : BaseHandler
    {
        public SyncToDefaultWorkflowHandler(
            IDeviceSync deviceSync, 
            ISession session, 
            IDialogService dialogService, 
            IProgressDialogService progressDialogService, 
            IEventAggregator eventAggregator, 
            IErrorDispatcher errorDispatcher,
            IApplicationDispatcherWrapper dispatcher,
            ITaskValidation taskValidation,
            IPortableDeviceConfiguration configuration,
            IDateTimeWrapper dateTimeWrapper)
            : base(deviceSync, session, dialogService, progressDialogService, eventAggregator, errorDispatcher, dispatcher, taskValidation, configuration, dateTimeWrapper)
        {
            // This subscription is what turns downloaded files into tasks; the base class does not
            // subscribe to this event.
            this._deviceSync.OnDictationReady += DeviceSync_OnDictationReady;
        }

        private void DeviceSync_OnDictationReady(object sender, DeviceSyncDictationReadyEventArgs e)
        {
            // Events for indexes missing from the task list, such as dictations whose title could
            // not be read, are ignored.
            var deviceTask = this._tasks.FirstOrDefault(t => t.Index == e.Index);

            if (deviceTask != null)
            {
                // FileName is the imported copy used for the audio path; OriginalFileName is the
                // device name used for auto-delete.
                deviceTask.Length = e.Length;
                deviceTask.FileName = e.ImportedFilename;
                deviceTask.OriginalFileName = e.OriginalFilename;

                this.SendTask(deviceTask);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removed before the base removes the progress and finish handlers.
                this._deviceSync.OnDictationReady -= this.DeviceSync_OnDictationReady;
            }

            base.Dispose(disposing);
        }
    }
}
