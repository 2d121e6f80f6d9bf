/*
 * Holds a shared constant that caps tooltip text at 127 characters.
 */
namespace TalraLio.Client.Module.SystemTray.Constants
{
    public class TooltipConstants
    {
        public const int MAXTOOLTIPLENGTH = 127;
    }
}
