/*
 * Declares one SpeechMike button event that implementing classes must expose.
 */
namespace TalraLio.Devices.PhilipsSpeechMike
{
	#pragma warning disable 67
	public interface ISpeechMikeControlEvents
	{
		event SPMEventButtonEventHandler SpmEventButtonWrapper;
	}
	#pragma warning restore 67
}
