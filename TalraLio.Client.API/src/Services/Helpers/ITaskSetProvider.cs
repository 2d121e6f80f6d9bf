/*
 * Returns a folder's tasks as composable queries, the folder given either by id with a unit of
 * work, or as a data or API folder with task and user setting repositories.
 */
using System.Linq;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Model;
using Priority = TalraLio.Client.API.Model.Priority;
using UserSetting = TalraLio.Client.API.Data.Model.UserSetting;


namespace TalraLio.Client.API.Services.Helpers
{
    internal interface ITaskSetProvider
    {
        IQueryable<Data.Model.Task> GetTasksInFolder(IUnitOfWork uow, System.Guid folderGuid);
        IQueryable<Data.Model.Task> GetTasksInFolder(IRepository<Data.Model.Task> taskRepository, IRepository<UserSetting> userSettingsRepository, Data.Model.Folder dataFolder);
        IQueryable<Data.Model.Task> GetTasksInFolder(IRepository<Data.Model.Task> taskRepository, IRepository<UserSetting> userSettingsRepository, Model.Folder serviceFolder);
    }
}
