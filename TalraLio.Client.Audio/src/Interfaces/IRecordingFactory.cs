using TalraLio.Client.API;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Audio.Wrappers;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Audio.Interfaces
{
    /// <summary>
    /// To isolate construction of Recording and interface to BHO and user interface update.
    /// </summary>
    internal interface IRecordingFactory
    {
        IRecording Create(IBHCommandWrapper command, ILoggerService logger, ISettingsEventManager settingsEventManager, IEventAggregator eventAggregator);

        IRecording CreateReadOnly(IBHCommandWrapper command, ILoggerService logger, ISettingsEventManager settingsEventManager, IEventAggregator eventAggregator);
    }
}
