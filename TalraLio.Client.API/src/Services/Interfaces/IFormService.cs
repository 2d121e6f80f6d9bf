/*
 * Fetches a form definition by its id, or its JSON by an instance id.
 */
using System;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IFormService : IClientService
    {
        Form GetFormDefinitionById(Guid id);

        string GetFormDefinitionJsonByInstanceId(Guid id);
    }
}
