using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="SystemSettingsWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ISystemSettingsWorker
    {
        FeaturesConfiguration GetFeaturesConfiguration();
    }
}
