/*
 * Contract for getting a root data path for a given user id.
 */
namespace TalraLio.Client.API.Data.Configuration
{
    public interface IDataPathHelper
    {
        string GetRootDataPath(string userId);
    }
}
