/*
 * Numbers the two SpeechMike LEDs, starting at one, not zero.
 */
namespace TalraLio.Devices.PhilipsSpeechMike
{
	public enum LEDIndex
	{
		Top = 1,
		InsOvr = 2
	}
}
