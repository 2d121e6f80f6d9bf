/*
 * Re-raises the SpeechMike control's button event as the SpmEventButtonWrapper event, passing
 * device and event IDs through unchanged, so workers subscribe through ISpeechMikeControlEvents.
 */
using TalraLio.GalveVex;
using PIA.SpMikeCtrl;

namespace TalraLio.Devices.PhilipsSpeechMike
{
    internal partial class SpeechMikeEventWrapper : ISpeechMikeControlEvents
    {
        private void SPMEventButtonEventHandler(int lDeviceID, spmControlDeviceEvent EventId)
        {
            SpmEventButtonWrapper(lDeviceID, EventId);
        }

        private _DSpeechMikeControlEvents_Event _eventInterface;

        #region ISpeechMikeControlEvents Members

        public event SPMEventButtonEventHandler SpmEventButtonWrapper;
        #endregion
    }
}
