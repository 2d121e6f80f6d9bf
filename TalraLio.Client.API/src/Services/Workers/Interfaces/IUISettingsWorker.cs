using System;
using System.Collections.Generic;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    using ModelType = Data.Model.UISettings;
    using ApiModelType = Model.UISettings;
    /// <summary>
    /// The public surface of <see cref="UISettingsWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface IUISettingsWorker : IWorkerBase<ModelType, ApiModelType>
    {
        void Update(IEnumerable<ApiModelType> settings);
    }
}
