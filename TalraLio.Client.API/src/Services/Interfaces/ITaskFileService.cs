/*
 * Bumps a task file's version and marks it for update, and builds a local file path from user
 * name, file id and a short version.
 */
using System;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface ITaskFileService : IClientService
    {
        void IncreaseVersionAndMarkForUpdate(Guid taskFileId);
        string GenerateFilePath(string userName, Guid fileId, short version);
    }
}
