/*
 * Hands out action helpers by interface type. Each helper is created on its first request and kept
 * in a field, so later requests for the same interface get the same instance. The constructor only
 * stores the shared dependencies. Each helper is built from the subset it takes, and the open and
 * split-now helpers receive the most. An interface not listed yields null.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public class TaskVerificationFactory : ITaskVerificationFactory
    {
        /// <summary>
        /// These fields are not readonly because they are filled lazily. Each stays null until its
        /// interface is first requested.
        /// </summary>
        private IDeleteHelper _deleteHelper;
        private IRecallHelper _recallHelper;
        private IOpenHelper _openHelper;
        private IUnlockHelper _unlockHelper;
        private ITaskPreviewHelper _taskPreviewHelper;
        private ISplitNowTaskHelper _splitNowTaskHelper;
        private ICancelSplitTaskHelper _cancelSplitTaskHelper;
        private ICancelHelper _cancelHelper;

        private readonly ISession _session;
        private readonly ITaskValidator[] _taskValidators;
        private readonly IErrorDispatcher _notificationDispatcher;
        private readonly IEventAggregator _eventAggregator;
        private readonly IDownloadManager _downloadManager;
        private readonly ITaskWindowStateService _taskWindowStateService;

        /// <summary>
        /// Nothing is null-checked here. The values are passed as they are to whichever helpers are
        /// later built from them.
        /// </summary>
        public TaskVerificationFactory(ISession session, IEventAggregator eventAggregator, IErrorDispatcher notificationDispatcher, ITaskValidator[] taskValidators, IDownloadManager downloadManager, ITaskWindowStateService taskWindowStateService)
        {
            _session = session;
            _eventAggregator = eventAggregator;
            _notificationDispatcher = notificationDispatcher;
            _downloadManager = downloadManager;
            _taskValidators = taskValidators;
            this._taskWindowStateService = taskWindowStateService;
        }

        public T VerificationHelper<T>() where T : IActionHelper
        {
            // The match is on the exact interface type. Asking for a concrete class such as
            // DeleteHelper, or another derived interface, matches none of these branches and ends
            // at the final return.
            if (typeof(T) == typeof(IDeleteHelper))
            {
                if (_deleteHelper == null)
                    _deleteHelper = new DeleteHelper(_session);
                // The cached instance is returned on every call, so any state inside a helper is
                // shared by all callers of this factory.
                return (T)_deleteHelper;
            }
            if (typeof(T) == typeof(IRecallHelper))
            {
                if (_recallHelper == null)
                    _recallHelper = new RecallHelper(_session);
                return (T)_recallHelper;
            }
            if (typeof(T) == typeof(IOpenHelper))
            {
                // The open helper is the one helper that also gets validators, downloads and window
                // state.
                if (_openHelper == null)
                    _openHelper = new OpenHelper(_session, _eventAggregator, _notificationDispatcher, _taskValidators, _downloadManager, _taskWindowStateService);
                return (T)_openHelper;

            }
            if (typeof(T) == typeof(IUnlockHelper))
            {
                if (_unlockHelper == null)
                    _unlockHelper = new UnlockHelper(_session);
                return (T)_unlockHelper;
            }
            if (typeof(T) == typeof(ITaskPreviewHelper))
            {
                if (_taskPreviewHelper == null)
                    _taskPreviewHelper = new TaskPreviewHelper(_session, _eventAggregator);

                return (T)_taskPreviewHelper;
            }
            if (typeof(T) == typeof(ISplitNowTaskHelper))
            {
                if (_splitNowTaskHelper == null)
                    _splitNowTaskHelper = new SplitNowTaskHelper(_session, _taskWindowStateService, _eventAggregator, _notificationDispatcher, _taskValidators, _downloadManager);

                return (T)_splitNowTaskHelper;
            }
            if (typeof(T) == typeof(ICancelSplitTaskHelper))
            {
                if (_cancelSplitTaskHelper == null)
                    _cancelSplitTaskHelper = new CancelSplitTaskHelper(_session, _notificationDispatcher);

                return (T)_cancelSplitTaskHelper;
            }

            if (typeof(T) == typeof(ICancelHelper))
            {
                if (_cancelHelper == null)
                    _cancelHelper = new CancelHelper(_session);

                return (T)_cancelHelper;
            }

            // Converting null to the IActionHelper reference type yields null, so an unrecognised
            // T comes back as null rather than throwing.
            return (T)Convert.ChangeType(null, typeof(IActionHelper));
        }
    }
}
