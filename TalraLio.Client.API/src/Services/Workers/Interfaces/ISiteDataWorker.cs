using System;
using System.Linq;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    using ModelType = Data.Model.SiteData;
    using ApiModelType = Model.SiteData;
    /// <summary>
    /// The public surface of <see cref="SiteDataWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface ISiteDataWorker : IWorkerBase<ModelType, ApiModelType>
    {
        ApiModelType GetSingle();
    }
}
