/*
 * Applies patch operations to local user settings, returning a result.
 */
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Writers
{
    internal interface IUserSettingsWriter
    {
        OperationResultModel UpdateLocalSettings(PatchModel[] operations);
    }
}
