using System;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="TaskFileWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ITaskFileWorker
    {
        void IncreaseVersionAndMarkForUpdate(Guid taskFileId);
    }
}
