/*
 * Returns a user's work data, with work types included unless includeWorkTypes is false.
 */
using TalraLio.Client.API.Model;
using System;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IWorkDataService : IClientService
    {
        WorkData GetUserWorkData(Guid userId, bool includeWorkTypes = true);
    }
}
