using PIA.SpMikeCtrl;

namespace TalraLio.Devices.PhilipsSpeechMike
{
    // The wrapper's hook-up to the control's event source (Connect creates it with the control; Disconnect
    // calls ReleaseEvents).
    internal partial class SpeechMikeEventWrapper
    {
        public SpeechMikeEventWrapper(ISpeechMikeControl speechMikeControl)
        {
            _eventInterface = speechMikeControl as _DSpeechMikeControlEvents_Event;
            if (_eventInterface != null)
            {
                _eventInterface.SPMEventButton += SPMEventButtonEventHandler;
            }
        }

        public void ReleaseEvents()
        {
            if (_eventInterface != null)
            {
                _eventInterface.SPMEventButton -= SPMEventButtonEventHandler;
                _eventInterface = null;
            }
        }
    }
}
