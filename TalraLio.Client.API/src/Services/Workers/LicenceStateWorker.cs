/*
 * Looks up the stored licence state of a client application by its integer id and returns it as an
 * API model, with an unlicensed default when no record exists.
 */
using System;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using ClientApplicationLicenceState = TalraLio.Client.API.Data.Model.ClientApplicationLicenceState;

namespace TalraLio.Client.API.Services.Workers
{
    internal class LicenceStateWorker : WorkerBase<ClientApplicationLicenceState, Model.ClientApplicationLicenceState>,
        ILicenceStateWorker
    {
        public LicenceStateWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider)
            : base(uowProvider, converterProvider)
        {
        }

        public Model.ClientApplicationLicenceState GetApplicationLicenceState(int clientApplicationId)
        {
            using (var uow = GetUnitOfWork(false, false))
            {
                var repo = uow.GetRepository<ClientApplicationLicenceState>();
                var applicationLicenceState = repo.GetById(clientApplicationId);
                // A missing record yields a new model rather than null, so callers always get an
                // object. It carries the requested id: id 7 gives ApplicationId 7 with IsLicensed
                // false.
                if (applicationLicenceState == null)
                {
                    return new Model.ClientApplicationLicenceState
                    {
                        ApplicationId = clientApplicationId,
                        IsLicensed = false // It does not have the licence state, consider non-licensed
                    };
                }

                // A found record goes through the base converter, so IsLicensed and the other
                // fields come from the stored row.
                return DataToApiModel(applicationLicenceState);
            }
        }
    }
}
