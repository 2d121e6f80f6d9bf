/*
 * Build the worker by storing its collaborators, hooking the control's connection events, starting
 * the control and reading its instance id. It then takes button presses from the event wrapper.
 * Each hook depends on what is passed in and may be skipped.
 */
using PIA.SpMikeCtrl;
using TalraLio.GalveVex;
using TalraLio.Interop2;

namespace TalraLio.Devices.PhilipsSpeechMike
{
    // The worker's set-up: keeps its collaborators, starts the SpeechMike control, listens to device
    // connection changes and to the wrapper's button events (Shutdown/ReleaseEvents undo each of these).
    public abstract partial class PhilipsDriverWorkerBase
    {
        public PhilipsDriverWorkerBase(IBHCommand bhCommand, ISpeechMikeControl speechMikeControl, ISpeechMikeControlEvents speechMikeControlEvents, IEOLTimer eolTimer, int eolThreshold, TalraLio.Core.Wrappers.IMarshal marshal)
        {
            _lock = new object();
            _bhCommandCallback = bhCommand;
            _speechMikeControl = speechMikeControl;
            _speechMikeControlEvents = speechMikeControlEvents;
            _eolTimer = eolTimer;
            _eolThreshold = eolThreshold;
            _marshal = marshal;

            // Connection, disconnection and wireless-status events are hooked only when the
            // control also exposes the COM event interface; otherwise none of them arrive.
            if (_speechMikeControl is _DSpeechMikeControlEvents_Event deviceEvents)
            {
                deviceEvents.SPMEventDeviceConnected += SPMEventDeviceConnected;
                deviceEvents.SPMEventDeviceDisconnected += SPMEventDeviceDisconnected;
                deviceEvents.SPMEventWirelessStatusChanged += SPMEventWirelessStatusChanged;
            }

            _speechMikeControl.Initialize();
            _speechMikeControl.Activate();
            GetInstanceID();

            // With no event wrapper the worker gets no button presses.
            if (_speechMikeControlEvents != null)
            {
                _speechMikeControlEvents.SpmEventButtonWrapper += OnButtonPressed;
            }
        }
    }
}
