/*
 * Keeps a registry from contract type to ServiceDetails. The constructor fills it once for the
 * static Instance, and RegisterServiceDetails can change it later. Each entry carries an endpoint
 * name and a relative address and builds its own binding and identity type; the lookup methods
 * read one value from an entry or call into it. New entries go through AddService, which rejects a
 * second entry for the same contract, so the helpers differ only in which ServiceDetails subclass
 * and flags they pass. AddLegacyServices runs last and replaces on a clash instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Services.Factory
{
    public class ServiceResolver : IServiceResolver, IServiceRegistration
    {
        /// <summary>
        /// Returns the live dictionary, not a copy, to code in this assembly; changes made through
        /// it skip AddService's duplicate check.
        /// </summary>
        internal Dictionary<Type, ServiceDetails> ServiceDetails { get { return _serviceDetails;  } }

        private readonly Dictionary<Type, ServiceDetails> _serviceDetails = new Dictionary<Type, ServiceDetails>();

        /// <summary>
        /// Internal, so code outside this assembly reaches the registry through Instance. A
        /// repeated contract type in these calls throws ApplicationException from AddService;
        /// because Instance is created in a static initializer, that surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        internal ServiceResolver()
        {
            AddSslUnauthenticated<TalraLio.WcfServices.ILicenceInfoService>("LicenceInfoService", "TalraLio/LicenceInfoService/1/SSLUnauthenticated");
            AddSslUnauthenticated<TalraLio.WcfServices.ISystemConfigurationService>("SystemConfigurationService", "TalraLio/SystemConfigurationService/1/SSLUnauthenticated");
            
            // Passed to AddService directly because none of the helpers builds
            // Ws2007HttpServiceDetails.
            AddService(new Ws2007HttpServiceDetails<System.ServiceModel.Security.IWSTrustChannelContract>("STSTrustService", null));

            AddService(new SyncServiceDetails<WcfComms.Common.Interfaces.IBhSessionService>("SessionService", new Uri("TalraLio/SessionService/1/FederatedSSLReliable", UriKind.Relative)));
            
            // The contract type is the key, so each contract may appear once. Different contracts
            // may share a path stem, as ITaskService, ITaskService2 and ITaskService3 do with
            // versions 1, 2 and 3.
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.ILicenceCheckerService>("LicenceCheckerService", "TalraLio/LicenceCheckerService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.ITaskService>("TaskService", "TalraLio/TaskService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.ITaskService2>("TaskService2", "TalraLio/TaskService/2/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IFormService>("FormService", "TalraLio/FormService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IDeadlineService>("DeadlineService", "TalraLio/DeadlineService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IDepartmentService>("DepartmentService", "TalraLio/DepartmentService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IIntegrationService>("IntegrationService", "TalraLio/IntegrationService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IFileStoreService>("FileStoreService", "TalraLio/FileStoreService/1/FederatedSSL");
            // The only use of the reliable helper, whose sole difference is that its first flag is
            // true.
            AddReliableFederatedSslService<TalraLio.Services.Common.Interfaces.IHubService>("HubService", "TalraLio/HubService/1/FederatedSSLV2");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IDistributedFileDataService>("DistributedFileDataService", "TalraLio/DistributedFileDataService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IActivityService>("ActivityService", "TalraLio/ActivityService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.ITaskService3>("TaskService3", "TalraLio/TaskService/3/FederatedSSL");
            
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IFileService>("FileService", "TalraLio/FileService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IFileService2>("FileService2", "TalraLio/FileService/2/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IDownloadService>("DownloadService", "TalraLio/DownloadService/1/FederatedSSL");
            
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IFormService2>("FormService2", "TalraLio/FormService/2/FederatedSSL");

            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IDataValueService>("DataValueService", "TalraLio/DataValueService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IWorkflowService>("WorkflowService", "TalraLio/WorkflowService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IWorkTypeService>("WorkTypeService", "TalraLio/WorkTypeService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.ISynchronisationService>("SynchronisationService", "TalraLio/SynchronisationService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IReportService>("ReportService", "TalraLio/ReportService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.ISecurityService>("SecurityService", "TalraLio/SecurityService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IPriorityService>("PriorityService", "TalraLio/PriorityService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IShiftService>("ShiftService", "TalraLio/ShiftService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IServiceNotificationService>("ServiceNotificationService", "TalraLio/ServiceNotificationService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IActivityClassService>("FederatedActivityClassService", "TalraLio/ActivityClassService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IServiceConfigurationService>("FederatedServiceConfigurationService", "TalraLio/ServiceConfigurationService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IAuditService>("AuditService", "TalraLio/AuditService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IUserService2>("UserService2", "TalraLio/UserService/2/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IUserService3>("UserService3", "TalraLio/UserService/3/FederatedSSL");
            
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.ICompanyService>("CompanyService", "TalraLio/CompanyService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IServiceSettingsService>("ServiceSettingsService", "TalraLio/ServiceSettingsService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IAudioSettingsService>("AudioSettingsService", "TalraLio/AudioSettingsService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IFolderService>("FolderService", "TalraLio/FolderService/1/FederatedSSL");
            AddFederatedSslService<TalraLio.WcfComms.Common.Interfaces.IBhSynchronisationService>("BhSynchronisationService", "TalraLio/BhSynchronisationService/FederatedSSL");
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IEditorSettingsService>("EditorSettingsService", "TalraLio/EditorSettingsService/1/FederatedSSL");
            // Built directly because AddFederatedSslService always constructs
            // FederatedSslServiceDetails with its own fixed flags.
            AddService(new FederatedStreamedSslServiceDetails<TalraLio.Services.Common.Interfaces.IFileService3>("FileService3", new Uri("TalraLio/FileService/3/FederatedSSLStreamed", UriKind.Relative), false, false, true, true));

            // Runs after all other registrations, so its replace flag would overwrite any earlier
            // entry for the same contract.
            AddLegacyServices();
        }

        /// <summary>
        /// Every entry passes replaceExisting true, which removes an existing entry for the
        /// contract before AddService, so these calls never throw on a duplicate. The second true,
        /// where given, turns on transaction flow.
        /// </summary>
        private void AddLegacyServices()
        {
            AddFederatedSslService<TalraLio.Services.Common.Interfaces.IAdGroupService>("FederatedAdGroupService", "TalraLio/AdGroupService/1/FederatedSSL", true);

            AddFederatedSslService<TalraLio.WcfServices.IBhAdService>("FederatedBhAdService", "TalraLio/Legacy/AdService/1/FederatedSSL", true, true);
            AddFederatedSslService<TalraLio.WcfServices.IBhDepartmentService>("FederatedBhDepartmentService", "TalraLio/Legacy/DepartmentService/1/FederatedSSL", true, true);
            AddFederatedSslService<TalraLio.WcfServices.IBhDispatcherService>("FederatedBhDispatcherService", "TalraLio/Legacy/DispatcherService/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.WcfServices.IEmailService>("FederatedEmailService", "TalraLio/Legacy/EmailService/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.WcfServices.IBhFileService>("FederatedBhFileService", "TalraLio/Legacy/FileService/1/FederatedSSL", true, true);
            AddFederatedSslService<TalraLio.WcfServices.IBhGroupService>("FederatedBhGroupService", "TalraLio/Legacy/GroupService/1/FederatedSSL", true, true);
            AddFederatedSslService<TalraLio.WcfServices.ILicenceService>("FederatedLicenceService", "TalraLio/Legacy/LicenceService/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.WcfServices.IBhProfilingService>("FederatedBhProfilingService", "TalraLio/Legacy/ProfilingService/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.WcfServices.IBhSchedulerService>("FederatedBhSchedulerService", "TalraLio/Legacy/SchedulerService/1/FederatedSSL", true, true);
            AddFederatedSslService<TalraLio.WcfServices.IBhSecurityService>("FederatedBhSecurityService", "TalraLio/Legacy/SecurityService/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.WcfServices.IBhSystemAdminService>("FederatedBhSystemAdminService", "TalraLio/Legacy/SystemAdminService/1/FederatedSSL", true, true);
            AddFederatedSslService<TalraLio.WcfServices.IBhUserService>("FederatedBhUserService", "TalraLio/Legacy/UserService/1/FederatedSSL", true, true);
            AddFederatedSslService<TalraLio.WcfServices.IUtilitiesService>("FederatedUtilitiesService", "TalraLio/Legacy/UtilitiesService/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.WcfServices.IBhWorkflowService>("FederatedBhWorkflowService", "TalraLio/Legacy/WorkflowService/1/FederatedSSL", true, true);
            AddFederatedSslService<TalraLio.WcfServices.ISecurityTokenService>("FederatedSecurityTokenService", "TalraLio/Legacy/SecurityTokenService/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.WcfServices.IBhTaskService>("FederatedTaskService", "TalraLio/Legacy/TaskService/1/FederatedSSL", true, true);
            AddFederatedSslService<TalraLio.WcfServices.FileTransfer.IFileTransfer2>("FederatedFileTransferService2", "TalraLio/Legacy/FileTransferService2/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.WcfServices.FileTransfer.IFileTransfer>("FederatedFileTransferService", "TalraLio/Legacy/FileTransferService/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.Integration.DocumentProperties.Common.IDocumentPropertiesService>("FederatedDocumentPropertiesService", "TalraLio/Legacy/DocumentPropertiesService/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.WcfServices.IBhQueryTasksService>("FederatedQueryTasksService", "TalraLio/Legacy/QueryTasksService/1/FederatedSSL", true);
            AddFederatedSslService<TalraLio.WcfServices.IBhQueryUserService>("FederatedQueryUsersService", "TalraLio/Legacy/QueryUserService/1/FederatedSSL", true);
         }
        
        [Obsolete("All legacy services are now federated by default")]
        public void EnableFederatedLegacyServices()
        {
        }

        /// <summary>
        /// Throws ApplicationException with the type's full name when the contract is already
        /// present; used by the constructor helpers and by RegisterServiceDetails for new
        /// contracts.
        /// </summary>
        protected void AddService(ServiceDetails serviceDetails)
        {
            if(_serviceDetails.ContainsKey(serviceDetails.ServiceType))
            {
                throw new ApplicationException("Service details have already been registered for " + serviceDetails.ServiceType.FullName);
            }
            _serviceDetails.Add(serviceDetails.ServiceType, serviceDetails);
        }

        /// <summary>
        /// This lookup and the next two throw ApplicationException for an unregistered contract
        /// instead of returning null, so callers must ask only for registered types.
        /// </summary>
        public Uri GetRelativeAddress(Type serviceType)
        {
            if (_serviceDetails.ContainsKey(serviceType))
            {
                return _serviceDetails[serviceType].RelativeAddress;
            }
            throw new ApplicationException("Relative address for service " + serviceType.Name + " not found");
        }

        public string GetEndpointName(Type serviceType)
        {
            if (_serviceDetails.ContainsKey(serviceType))
            {
                return _serviceDetails[serviceType].EndpointName;
            }
            throw new ApplicationException("Endpoint name for service " + serviceType.Name + " not found");
        }

        public bool ShouldUseIdentityConfiguration(Type serviceType)
        {
            if (_serviceDetails.ContainsKey(serviceType))
            {
                return _serviceDetails[serviceType].UseIdentityConfiguration;
            }
            throw new ApplicationException("Service " + serviceType.Name + " not found");
        }

        /// <summary>
        /// A Binding set in the contract's ServiceSettings wins over the registered details. With
        /// no settings, or no Binding in them, the ServiceDetails builds a binding from
        /// settingsProvider and endpointAddressFactory.
        /// </summary>
        public Binding GetBinding(Type contractType, ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
        {
            if (!_serviceDetails.ContainsKey(contractType))
            {
                throw new ArgumentOutOfRangeException("Binding name for service " + contractType.Name + " not found");
            }
            
            var settings = settingsProvider.GetServiceSettings(contractType);
            // The null-conditional covers a provider that returns no settings for this contract.
            if (settings?.Binding != null)
            {
                return settings.Binding;
            }
            
            return _serviceDetails[contractType].CreateBinding(settingsProvider, endpointAddressFactory);
        }

        /// <summary>
        /// Delegates to the entry, so each ServiceDetails subclass decides the identity type for
        /// each authentication type.
        /// </summary>
        public Type GetIdentityType(Type serviceType, AuthenticationType authType)
        {
            if (!_serviceDetails.ContainsKey(serviceType))
            {
                throw new ArgumentOutOfRangeException("Service details for " + serviceType.Name + " not found");
            }
            return _serviceDetails[serviceType].GetIdentityType(authType);
        }

        /// <summary>
        /// Returns false only when an entry exists and replaceExisting is false; otherwise the
        /// details are stored and true is returned. A replacement assigns the dictionary slot
        /// directly and does not pass through AddService.
        /// </summary>
        public bool RegisterServiceDetails(ServiceDetails serviceDetails, bool replaceExisting = true)
        {
            if (_serviceDetails.ContainsKey(serviceDetails.ServiceType))
            {
                if (replaceExisting)
                {
                    _serviceDetails[serviceDetails.ServiceType] = serviceDetails;
                    return true;
                }
                return false;
            }
            AddService(serviceDetails);
            return true;
        }

        /// <summary>
        /// Created once by the static initializer, before first use, with every registration from
        /// the constructor.
        /// </summary>
        public static IServiceResolver Instance { get; } = new ServiceResolver();

        private void AddLegacySslService<TService>(string endpointName, string relativeAddress, bool requireTransactionFlow, int? maxReceivedMessageSize = null)
        {
            AddService(new LegacySslServiceDetails<TService>(endpointName, new Uri(relativeAddress, UriKind.Relative), requireTransactionFlow, maxReceivedMessageSize));
        }

        /// <summary>
        /// With replaceExisting the old entry is removed first so AddService does not throw;
        /// without it a duplicate contract throws. Every other constructor argument is fixed except
        /// enableTransactionFlow.
        /// </summary>
        private void AddFederatedSslService<TService>(string endpointName, string relativeAddress, bool replaceExisting = false, bool enableTransactionFlow = false)
        {
            if(replaceExisting && _serviceDetails.ContainsKey(typeof(TService)))
            {
                _serviceDetails.Remove(typeof(TService));
            }
            AddService(new FederatedSslServiceDetails<TService>(endpointName, new Uri(relativeAddress, UriKind.Relative), false, false, true, false, enableTransactionFlow, 269484032));
        }

        /// <summary>
        /// Same arguments as AddFederatedSslService with transaction flow off, except that the
        /// first flag is true; there is no replace option.
        /// </summary>
        private void AddReliableFederatedSslService<TService>(string endpointName, string relativeAddress)
        {
            AddService(new FederatedSslServiceDetails<TService>(endpointName, new Uri(relativeAddress, UriKind.Relative), true, false, true, false, false, 269484032));
        }

        /// <summary>
        /// Used for the two contracts the constructor registers first.
        /// </summary>
        private void AddSslUnauthenticated<TService>(string endpointName, string relativeAddress)
        {
            AddService(new SslUnauthenticatedServiceDetails<TService>(endpointName, new Uri(relativeAddress, UriKind.Relative)));
        }
    }
}
