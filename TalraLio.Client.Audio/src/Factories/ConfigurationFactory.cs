/*
 * Creates the configuration-related COM objects, each from its own fixed CLSID, and returns a
 * fresh instance on every call with no caching or error handling.
 */
using System;
using System.Runtime.InteropServices;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Factories
{
    internal class ConfigurationFactory : IBHConfigurationFactory
    {
        public IBHConfigurationEvents2 CreateEvents()
        {
            Type bhConfigurationEvents = Type.GetTypeFromCLSID(new Guid("69E39B05-479F-403A-AB05-816829ED730A"));
            return (BHConfigurationEvents)Activator.CreateInstance(bhConfigurationEvents);
        }

        public IBHConfigurationControl CreateControl()
        {
            Type bhConfigurationControl = Type.GetTypeFromCLSID(new Guid("32C1F8FA-E532-4E87-A08C-772C7DC679BA"));
            return (BHConfigurationControl)Activator.CreateInstance(bhConfigurationControl);
        }

        public IBHConfigurationHelper2 CreateConfigurationHelper()
        {
            Type bhConfigurationHelper = Type.GetTypeFromCLSID(new Guid("5095F168-1C76-4D3C-A710-A0FF9403AC5A"));
            return (BHConfigurationHelper)Activator.CreateInstance(bhConfigurationHelper);
        }

        /// <summary>
        /// Instantiates the same class as CreateConfigurationHelper and casts it to
        /// IBHAudioNotification, so that class must expose this interface; each call gives a
        /// separate instance, not the helper already handed out.
        /// </summary>
        public IBHAudioNotification CreateAudioNotification() =>
            (IBHAudioNotification)(BHConfigurationHelper)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("5095F168-1C76-4D3C-A710-A0FF9403AC5A")));
    }
}
