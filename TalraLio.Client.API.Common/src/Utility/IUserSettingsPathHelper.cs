/*
 * A path helper that also gives the path of the user settings file.
 */
namespace TalraLio.Client.API.Common.Utility
{
    internal interface IUserSettingsPathHelper : IPathHelper
    {
        string GetUserSettingsFilePath();
    }
}
