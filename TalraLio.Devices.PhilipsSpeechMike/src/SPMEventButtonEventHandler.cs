/*
 * Delegate for a device id and the control event it raised.
 */
namespace TalraLio.Devices.PhilipsSpeechMike
{
	#pragma warning disable 169
	public delegate void SPMEventButtonEventHandler(int lDeviceID, PIA.SpMikeCtrl.spmControlDeviceEvent EventId);
	#pragma warning restore 169 

}
