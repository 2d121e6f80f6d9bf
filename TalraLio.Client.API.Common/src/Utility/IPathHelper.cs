/*
 * Supplies the root path and the client path.
 */
namespace TalraLio.Client.API.Common.Utility
{
    public interface IPathHelper
    {
        string GetRootPath();
        string GetClientPath();
    }
}
