/*
 * Holds the shared services that deadline management workers need and creates a new worker for
 * each form field registry passed in. The dependencies come from the constructor and are reused
 * unchanged for every worker; only the registry varies per call. Create checks the registry for
 * null, while the constructor stores its arguments without checks.
 */
namespace TalraLio.Client.Forms.Factory.Deadline
{
    using System;

    using TalraLio.Client.API;
    using TalraLio.Client.Common.Infrastructure;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.Common.Infrastructure.Interaction;
    using TalraLio.Client.Common.Infrastructure.Wrappers;
    using TalraLio.Client.Forms.Helpers;
    using TalraLio.Client.Forms.Helpers.Deadline;

    using Microsoft.Practices.Prism.PubSubEvents;

    public class DeadlineManagementWorkerFactory : IDeadlineManagementWorkerFactory
    {
        private readonly ISession _session;
        private readonly IDeadlineInformationViewModelFactory _deadlineInformationViewModelFactory;
        private readonly INotificationService _notificationService;
        private readonly IDialogService _dialogService;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly IDeadlineDialogFactory _deadlineDialogFactory;
        private readonly IApplicationWrapper _applicationWrapper;
        private readonly IEventAggregator _eventAggregator;
        private readonly IThreadOptionProvider _threadOptionProvider;

        public DeadlineManagementWorkerFactory(
            ISession session, 
            IDeadlineInformationViewModelFactory deadlineInformationViewModelFactory, 
            INotificationService notificationService, 
            IDialogService dialogService, 
            IDateTimeWrapper dateTimeWrapper, 
            IDeadlineDialogFactory deadlineDialogFactory, 
            IApplicationWrapper applicationWrapper,
            IEventAggregator eventAggregator,
            IThreadOptionProvider threadOptionProvider)
        {
            // Each reference is kept as given and handed to every worker this factory creates.
            _session = session;
            _deadlineInformationViewModelFactory = deadlineInformationViewModelFactory;
            _notificationService = notificationService;
            _dialogService = dialogService;
            _dateTimeWrapper = dateTimeWrapper;
            _deadlineDialogFactory = deadlineDialogFactory;
            _applicationWrapper = applicationWrapper;
            _eventAggregator = eventAggregator;
            _threadOptionProvider = threadOptionProvider;
        }

        /// <summary>
        /// Each call returns a separate worker; workers share the factory's service instances but
        /// each gets its own registry.
        /// </summary>
        public IDeadlineManagementWorker Create(IFormFieldRegistry formFieldRegistry)
        {
            if (formFieldRegistry == null)
            {
                // Failing here stops a worker from being built without a registry.
                throw new ArgumentNullException("formFieldRegistry");
            }

            // Arguments follow the worker constructor's order, with the registry between the
            // date-time wrapper and the dialog factory; any change to that constructor must be
            // mirrored here.
            return new DeadlineManagementWorker(_session, _deadlineInformationViewModelFactory, _notificationService, _dialogService, _dateTimeWrapper, formFieldRegistry, _deadlineDialogFactory, _applicationWrapper, _eventAggregator, _threadOptionProvider);
        }
    }
}
