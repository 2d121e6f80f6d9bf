/*
 * Builds recordings around an already created command wrapper, giving each one a new
 * RecordingEvents bound to the event aggregator and a new MarshalWrapper. Create and
 * CreateReadOnly take the same arguments and differ only in whether a Recording or a
 * ReadOnlyRecording is built; the logger and settings event manager are passed through unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Audio.Wrappers;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Audio.Factories
{
    [ExcludeFromCodeCoverage]
    internal class RecordingFactory : IRecordingFactory
    {
        public IRecording Create(IBHCommandWrapper command, ILoggerService logger, ISettingsEventManager settingsEventManager, IEventAggregator eventAggregator)
        {
            return new Recording(command, new RecordingEvents(eventAggregator), new MarshalWrapper(), logger, settingsEventManager);
        }

        public IRecording CreateReadOnly(IBHCommandWrapper command, ILoggerService logger, ISettingsEventManager settingsEventManager, IEventAggregator eventAggregator)
        {
            return new ReadOnlyRecording(command, new RecordingEvents(eventAggregator), new MarshalWrapper(), logger, settingsEventManager);
        }
    }
}
