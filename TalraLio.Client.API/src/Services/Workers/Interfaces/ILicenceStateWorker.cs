using System;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using ClientApplicationLicenceState = TalraLio.Client.API.Data.Model.ClientApplicationLicenceState;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="LicenceStateWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface ILicenceStateWorker : IWorkerBase<ClientApplicationLicenceState, Model.ClientApplicationLicenceState>
    {
        Model.ClientApplicationLicenceState GetApplicationLicenceState(int clientApplicationId);
    }
}
