/*
 * Wraps a launcher object created through an Interop2 communications protocol and exposes it as
 * IRecorderLauncher. The factory builds a fresh RecorderLauncher on each Create call. Each
 * launcher creates its proxy in the constructor, and when no proxy is obtained, every later call
 * does nothing. OpenRecorder raises LaunchRecorder for its subscribers.
 */
using TalraLio.Client.API;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Interop2;
using TalraLio.Interop2.BHRecorderLauncher;
using System;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public class RecorderLauncherFactory : IRecorderLauncherFactory
    {
        private readonly ISession _session;
        private readonly ICommsProtocolFactory _commsProtocolFactory;
        public RecorderLauncherFactory(ISession session, ICommsProtocolFactory commsProtocolFactory)
        {
            _session = session;
            _commsProtocolFactory = commsProtocolFactory;
        }

        /// <summary>
        /// Each call builds a new launcher, and with it a new proxy; instances are not shared.
        /// </summary>
        public IRecorderLauncher Create()
        {
            return new RecorderLauncher(_session, _commsProtocolFactory);
        }
    }
    public class RecorderLauncher : IBHRecorderLauncherCallback, IRecorderLauncher
    {
        private readonly ICommsProtocolFactory _commsProtocolFactory;
        private readonly ILoggerService _logger;
        private readonly IBHRecorderLauncher _recorderLauncher;

        /// <summary>
        /// Starts with an empty handler so OpenRecorder can invoke it even when nothing has
        /// subscribed.
        /// </summary>
        public event Action LaunchRecorder = () => { };
        public RecorderLauncher(ISession session, ICommsProtocolFactory commsProtocolFactory)
        {
            _commsProtocolFactory = commsProtocolFactory;
            _logger = session.GetService<ILoggerService>();
            _recorderLauncher = CreateBHRecorderLauncher();
        }

        /// <summary>
        /// Returns null when the protocol factory gives null, when creation throws, or when the
        /// created object does not implement IBHRecorderLauncher. Only the first two cases are
        /// logged.
        /// </summary>
        private IBHRecorderLauncher CreateBHRecorderLauncher()
        {
            object recorderLauncher = null;
            try
            {
                var protocol = _commsProtocolFactory.Create();
                if (protocol != null)
                {
                    var type = typeof(IBHRecorderLauncher);
                    // The GUID passed is that of the IBHRecorderLauncher interface type, paired
                    // with the string name given in the call.
                    var classGuid = type.GUID;
                    protocol.CreateInstanceBHComms("BHRecorderLauncher.BHRecorderLauncher.1", classGuid, out recorderLauncher);
                }
                else
                {
                    _logger.Warn("Failed to create communications protocol for recorder launcher, configuration over terminal service may not work.");
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Failed to create proxy for recorder launcher, configuration over terminal service may not work.");
            }

            return recorderLauncher as IBHRecorderLauncher;
        }

        /// <summary>
        /// Passes this instance as the callback. Exceptions are logged rather than thrown, so the
        /// caller carries on without a working launcher.
        /// </summary>
        public void Initialise()
        {
            if (_recorderLauncher != null)
            {
                try
                {
                    _recorderLauncher.Initialise(this);
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Failed to initialise recorder launcher, creating dictations from a device may not work.");
                }
            }
        }

        public void Uninitialise()
        {
            // Uninitialise, Start, Stop and UpdateConfiguration all do nothing when no proxy was
            // created.
            _recorderLauncher?.Uninitialise();
        }

        public void Start()
        {
            _recorderLauncher?.Start();
        }

        public void Stop()
        {
            _recorderLauncher?.Stop();
        }

        public void UpdateConfiguration()
        {
            _recorderLauncher?.UpdateConfiguration();
        }

        public void OpenRecorder()
        {
            LaunchRecorder();
        }
    }
}
