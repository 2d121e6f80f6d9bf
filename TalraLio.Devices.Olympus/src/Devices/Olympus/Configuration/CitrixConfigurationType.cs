/*
 * Defines three terminal-session configuration modes, numbered 0 to 2 and stored as uint.
 */
namespace TalraLio.Devices.Olympus.Configuration
{
    internal enum CitrixConfigurationType : uint
    {
        Client = 0,
        TerminalServer = 1,
        TerminalClient = 2
    }
}
