using System;
using System.Linq.Expressions;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="UserRightWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface IUserRightWorker : IWorkerBase<UserRight, Model.UserRight>
    {
    }
}
