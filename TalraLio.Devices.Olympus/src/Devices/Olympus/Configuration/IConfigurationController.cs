/*
 * Extends the COM configuration interface IBHConfiguration with a terminal-client flag and an
 * EolCount value.
 */
using TalraLio.Interop2;

namespace TalraLio.Devices.Olympus.Configuration
{
    internal interface IConfigurationController : IBHConfiguration
    {
        bool IsTerminalClient { get; }
        int EolCount { get; }
    }
}
