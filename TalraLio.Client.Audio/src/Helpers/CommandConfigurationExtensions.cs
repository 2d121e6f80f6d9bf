/*
 * Casts a raw command object to the optional COM interfaces it may implement. The security and
 * configuration casts throw an AudioException when the interface is missing, whereas
 * AsDeviceEvents returns null, so its callers must check for null before using the result.
 */
using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Helpers
{
    internal static class CommandConfigurationExtensions
    {
        public static IBHSecurity3 AsSecurity(this IBHCommand command)
        {
            if (!(command is IBHSecurity3 security3))
            {
                throw new AudioException("The command object does not implement the required security interface");
            }
            return security3;
        }

        public static IBHConfiguration AsConfiguration(this IBHCommand command)
        {
            if (!(command is IBHConfiguration configuration))
            {
                throw new AudioException("The command object does not implement the required configuration interface");
            }
            return configuration;
        }

        public static IBHDeviceEvents AsDeviceEvents(this IBHCommand command) =>
            command as IBHDeviceEvents;
    }
}
