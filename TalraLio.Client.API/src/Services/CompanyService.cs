/*
 * Looks up an office by id through the company worker. API exceptions pass through unchanged; any
 * other exception is wrapped into an API exception with a fixed message and logged through the
 * injected logger.
 */
using System;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services
{
    internal class CompanyService : ICompanyService, IClientService
    {
        readonly ICompanyWorker _companyWorker;
        readonly ILogger _logger;

        public CompanyService(ICompanyWorker companyWorker, ILogger logger)
        {
            _companyWorker = companyWorker;
            _logger = logger;
        }

        public Office GetOfficeById(Guid officeId)
        {
            try
            {
                return _companyWorker.GetOfficeById(officeId);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to get office by Id.", _logger);
            }
        }
    }
}
