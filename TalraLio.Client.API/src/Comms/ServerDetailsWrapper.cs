/*
 * Both methods build a fresh licence-info service from the factory and call GetClientLicenceInfo.
 * Success of that call is the reachability test, and its reply carries the company id. Failures
 * never propagate to the caller. An endpoint that cannot be found is logged at info level as the
 * server being offline. Message security and any other exception are logged as errors. After a
 * failure the method returns false or null.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Security;
using TalraLio.Client.API.Logging;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.WcfServices;

namespace TalraLio.Client.API.Comms
{
    public class ServerDetailsWrapper : IServerDetailsWrapper
    {
        private readonly IServiceFactory<ILicenceInfoService> _licenseInfoServiceFactory;
        private readonly ILogger _logger;

        public ServerDetailsWrapper(IServiceFactory<ILicenceInfoService> licenseInfoServiceFactory, ILogger logger)
        {
            _licenseInfoServiceFactory = licenseInfoServiceFactory ?? throw new ArgumentNullException("licenseInfoServiceFactory");
            _logger = logger ?? throw new ArgumentNullException("logger"); ;
        }

        public bool IsServerOnline()
        {
            // Stays false unless the remote call returns without throwing.
            var result = false;

            try
            {
                var service = _licenseInfoServiceFactory.Create(false, false);
                // The reply is discarded; only whether the call completes matters here.
                service.GetClientLicenceInfo();

                result = true;
            }
            catch (MessageSecurityException ex)
            {
                _logger.Error(ex);
            }
            catch (EndpointNotFoundException ex)
            {
                _logger.Info(ex, "Server is offline");
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }

            return result;
        }

        /// <summary>
        /// Returns null when the call fails, after logging; otherwise it returns whatever CompanyId
        /// the reply holds.
        /// </summary>
        public Guid? GetCompanyId()
        {
            try
            {
                var service = _licenseInfoServiceFactory.Create(false, false);
                var info = service.GetClientLicenceInfo();

                return info.CompanyId;
            }
            catch (MessageSecurityException ex)
            {
                _logger.Error(ex);
            }
            catch (EndpointNotFoundException ex)
            {
                _logger.Info(ex, "Server is offline");
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }

            return null;
        }
    }
}
