/*
 * Builds the import handler for one portable-device sync. The factory is created once with shared
 * session and UI services and keeps them in read-only fields. Each Create call checks its two
 * arguments, then switches on the configured import type and constructs a new handler, passing the
 * stored services together with that call's device and configuration. Each handler attaches itself
 * to the device's events in its constructor and stays attached until disposed, so a caller that
 * creates another handler for the same device should dispose the earlier one first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Infrastructure.Dialogs;
using TalraLio.Devices.Configuration.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using IErrorDispatcher = TalraLio.Client.Common.Infrastructure.Interaction.Helpers.IErrorDispatcher;
using ITaskValidation = TalraLio.Client.Common.Infrastructure.Interaction.Helpers.ITaskValidation;

namespace TalraLio.Client.Module.Devices.Helpers.Handlers
{
    /// <summary>
    /// Picks the import handler from the configured import type. Every handler gets the same shared
    /// services plus the device and configuration for this call.
    /// </summary>
    public class SyncHandlerFactory : ISyncHandlerFactory
    {
        /// <summary>
        /// Fields are set once in the constructor and handed unchanged to every handler this
        /// factory creates.
        /// </summary>
        private readonly ISession _session;
        private readonly IDialogService _dialogService;
        private readonly IProgressDialogService _progressDialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IErrorDispatcher _errorDispatcher;
        private readonly IApplicationDispatcherWrapper _dispatcher;
        private readonly ITaskValidation _taskValidation;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        /// <summary>
        /// No argument here is checked for null. A null session only surfaces when Create builds a
        /// handler, because the handler constructor asks the session for its services at that
        /// point.
        /// </summary>
        public SyncHandlerFactory(
            ISession session,
            IDialogService dialogService,
            IProgressDialogService progressDialogService,
            IEventAggregator eventAggregator,
            IErrorDispatcher errorDispatcher,
            IApplicationDispatcherWrapper dispatcher,
            ITaskValidation taskValidation,
            IDateTimeWrapper dateTimeWrapper)
        {
            this._session = session;
            this._dialogService = dialogService;
            this._progressDialogService = progressDialogService;
            this._eventAggregator = eventAggregator;
            this._errorDispatcher = errorDispatcher;
            this._dispatcher = dispatcher;
            this._taskValidation = taskValidation;
            this._dateTimeWrapper = dateTimeWrapper;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Literalsshouldbespecifiedlocalized", Justification = "User/system facing string")]
        [SuppressMessage("ErrorProne.NET.Structs", "ERP022:Unobserved exception in a generic exception handler", Justification = "<Pending>")]
        public ISyncHandler Create(IDeviceSync deviceSync, IPortableDeviceConfiguration configuration)
        {
            // Both checks run before any handler is constructed, so a null argument throws without
            // leaving a handler attached to the device's events.
            if (deviceSync == null)
            {
                // The parameter name passed here does not match the real parameter's casing.
                throw new ArgumentNullException("DeviceSync");
            }

            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // Each case returns a new instance, so two calls with the same device give two
            // separate handlers. Both of them listen to that device.
            switch (configuration.ImportType)
            {
                case PortableDeviceImportType.Drafts:
                    return new SyncToDraftHandler(deviceSync, this._session, this._dialogService, this._progressDialogService, this._eventAggregator, this._errorDispatcher, this._dispatcher, this._taskValidation, configuration, this._dateTimeWrapper);
                // This handler also attaches to the device's dictation-ready event and creates
                // each task as soon as its file arrives. Its Dispose detaches that event as well
                // as the two base events.
                case PortableDeviceImportType.DefaultDestination:
                    return new SyncToDefaultWorkflowHandler(deviceSync, this._session, this._dialogService, this._progressDialogService, this._eventAggregator, this._errorDispatcher, this._dispatcher, this._taskValidation, configuration, this._dateTimeWrapper);
                // This case builds the same handler as the default branch below.
                case PortableDeviceImportType.Prompt:
                    return new SyncWithPromptHandler(deviceSync, this._session, this._dialogService, this._progressDialogService, this._eventAggregator, this._errorDispatcher, this._dispatcher, this._taskValidation, configuration, this._dateTimeWrapper);
                // Any import type not listed here behaves like Prompt, so new enum values fall
                // back to letting the user choose.
                default:
                    return new SyncWithPromptHandler(deviceSync, this._session, this._dialogService, this._progressDialogService, this._eventAggregator, this._errorDispatcher, this._dispatcher, this._taskValidation, configuration, this._dateTimeWrapper);
            }
        }
    }
}
