/*
 * A jump list service whose icon storage folder and default launcher storage folder both point at
 * the root path from the injected path helper.
 */
using DevExpress.Mvvm.UI;

using TalraLio.Client.API.Common.Utility;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class ApplicationJumplistHelper : ApplicationJumpListService
    {
        public ApplicationJumplistHelper(IPathHelper pahtHelper)
        {
            IconStorageFolder = DefaultLauncherStorageFolder = pahtHelper.GetRootPath();
        }
    }
}
