/*
 * Activates the configuration helper COM class from its fixed CLSID and returns it as
 * IBHConfigurationHelper2. Each call yields a new instance, and activation errors are not caught
 * here.
 */
using TalraLio.Interop2;
using System;
using System.Runtime.InteropServices;

namespace TalraLio.Devices.Configuration.Factories
{
    public class ConfigurationHelperFactory : IConfigurationHelperFactory
    {
        /// <summary>
        /// Creates the instance
        /// </summary>
        /// <returns></returns>
        public IBHConfigurationHelper2 Create()
        {
            Type coFactory =
                Marshal.GetTypeFromCLSID(new Guid("5095F168-1C76-4D3C-A710-A0FF9403AC5A"));

            return (BHConfigurationHelper)Activator.CreateInstance(coFactory);
        }
    }
}
