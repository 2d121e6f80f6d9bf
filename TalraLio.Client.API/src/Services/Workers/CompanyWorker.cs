/*
 * Returns an office by id, first trying to refresh the local copy from the hub service. The hub's
 * office is mapped to the data model, added or updated and saved. The local row is then read back
 * and mapped to the API model. An unreachable endpoint, or a service fault whose code maps to
 * NotAuthorized, is only logged, so a stored copy can still be returned. Other failures become API
 * exceptions.
 */
using System;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using ModelOffice = TalraLio.Services.Common.Model.Office;
using DataOffice = TalraLio.Client.API.Data.Model.Office;
using SdkOffice = TalraLio.Client.API.Model.Office;
using TalraLio.Client.API.Data.Repositories;
using AutoMapper;
using TalraLio.Services.Common.Faults;

namespace TalraLio.Client.API.Services.Workers
{
    internal class CompanyWorker : ICompanyWorker
    {
        readonly IUnitOfWorkProvider _uowProvider;
        readonly IHubServiceProvider _hubServiceProvider;
        readonly ILogger _logger;
        readonly IMapper _typeMapper;

        public CompanyWorker(IUnitOfWorkProvider uowProvider, IHubServiceProvider hubServiceProvider, ILogger logger,
            IMapper mapper)
        {
            _uowProvider = uowProvider;
            _hubServiceProvider = hubServiceProvider;
            _logger = logger;
            // Only the mapper is checked for null here; the other dependencies are stored as
            // given.
            _typeMapper = mapper ?? throw new ArgumentNullException("mapper");
        }

        public SdkOffice GetOfficeById(Guid officeId)
        {
            using (var uow = _uowProvider.GetUnitOfWork(treatAsWriteable: true, isReadOnly: false))
            {
                var officeRepository = uow.GetRepository<Office>();

                // Runs before the lookup so a copy newly saved from the hub is the one read back.
                // When the refresh is only logged, the existing local row is used.
                UpdateOfficeRepository(officeRepository, uow, officeId);

                var dataOffice = uow.GetRepository<DataOffice>().GetById(officeId);

                // Reached when neither the hub refresh nor an earlier save left an office with
                // this id.
                if (dataOffice == null)
                {
                    throw new ApiException(ErrorCode.LocalOfficeMatchNotFound);
                }

                return _typeMapper.Map<DataOffice, SdkOffice>(dataOffice);
            }
        }

        /// <summary>
        /// Adds or updates the hub's office in the local store and saves it. When the hub returns
        /// null nothing is written and no error is raised.
        /// </summary>
        private void UpdateOfficeRepository(IRepository<Office> officeRepository, IUnitOfWork uow, Guid officeId)
        {
            try
            {
                var model = _hubServiceProvider.GetInstance().GetOfficeById(officeId);

                if (model != null)
                {
                    var office = _typeMapper.Map<ModelOffice, DataOffice>(model);
                    officeRepository.AddOrUpdate(office);
                    uow.Save();
                }
            }
            catch (System.ServiceModel.EndpointNotFoundException endpointNotFoundException)
            {
                // Logged without throwing so the caller can fall back to the local copy.
                _logger.Error(endpointNotFoundException, "An error occurred retrieving office from the server");
            }
            catch (System.ServiceModel.FaultException<ServiceFault> faultException)
            {
                var errCode = ErrorCode.Error;
                // The fault's numeric code is used only when ErrorCode defines it. For example, an
                // undefined value becomes ErrorCode.Error and is therefore rethrown.
                if (Enum.IsDefined(typeof(ErrorCode), faultException.Detail.ErrorCode))
                {
                    errCode = (ErrorCode) faultException.Detail.ErrorCode;
                }
                // Only NotAuthorized is logged and ignored; every other fault code is converted
                // and thrown.
                if (errCode == ErrorCode.NotAuthorized)
                {
                    _logger.Error(faultException, "An error occurred retrieving office from the server");
                }
                else
                {
                    throw faultException.ToApiException("An error occurred retrieving office", _logger);
                }
            }
            catch (System.Exception ex)
            {
                throw ex.ToApiException("An error occurred retrieving office", _logger);
            }
        }
    }
}
