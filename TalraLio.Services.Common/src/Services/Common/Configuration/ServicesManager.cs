/*
 * Sets up client service access at start-up. Initialise first installs a channel factory provider
 * on the shared ServiceFactory2 instance, then loads the service configuration, then registers a
 * fixed list of contracts through IServiceConfiguration. Subclasses can change that list by
 * overriding RegisterServices.
 */
using TalraLio.Services.Common.Interfaces;
using TalraLio.WcfComms.Common.Interfaces;
using TalraLio.WcfServices;
using TalraLio.WcfServices.ChannelFactories;
using TalraLio.WcfServices.Factory45;

namespace TalraLio.Services.Common.Configuration
{
    public class ServicesManager : IServicesManager
    {
        private readonly IServiceConfiguration _serviceConfiguration;

        public ServicesManager(IServiceConfiguration serviceConfiguration)
        {
            _serviceConfiguration = serviceConfiguration;
        }

        public void Initialise()
        {
            // The provider is installed before any registration, so endpoints configured
            // afterwards are served by it.
            ServiceFactory2.Instance.SetChannelFactoryProvider(new ChannelFactoryProvider(true));
            // Loading configuration before registering lets Register skip endpoints flagged to use
            // the config file, without relying on the lazy load in ServiceConfiguration.
            _serviceConfiguration.Initialise();
            RegisterServices();
        }

        /// <summary>
        /// Registers each contract once, in this order; each call fails with an exception if its
        /// endpoint cannot be resolved or is already configured, stopping the remaining
        /// registrations.
        /// </summary>
        protected virtual void RegisterServices()
        {
            Register<ILicenceInfoService>();
            Register<ISystemConfigurationService>();
            Register<IBhSessionService>();
            Register<ITaskService2>();
            Register<ITaskService3>();
            Register<IUserService2>();
            Register<IUserService3>();
            Register<IAudioSettingsService>();
            Register<ICompanyService>();
            Register<IFileService>();
            Register<IFileService2>();
            Register<IWorkTypeService>();
            Register<IDownloadService>();
            Register<IWorkflowService>();
            Register<IFormService2>();
            Register<IDataValueService>();
            Register<IServiceSettingsService>();
            Register<IActivityService>();
            Register<ILicenceCheckerService>();
            Register<IReportService>();
            Register<IDeadlineService>();
            Register<IServiceProviderService>();
            Register<ISecurityService>();
            Register<IPriorityService>();
            Register<IDepartmentService>();
            Register<IShiftService>();
            Register<IIntegrationService>();
            Register<IAuditService>();
        }

        /// <summary>
        /// Protected so that overrides of RegisterServices can add their own contracts.
        /// </summary>
        protected void Register<T>() where T : class
        {
            _serviceConfiguration.Register<T>();
        }
    }
}
