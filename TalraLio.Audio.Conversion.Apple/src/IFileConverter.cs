namespace TalraLio.Audio.Conversion.Apple
{
	/// <summary>
	/// Converts a whole Apple audio file into a PCM WAVE file.
	/// </summary>
	public interface IFileConverter
	{
		bool ConvertFile(string inputAudioFile, string PCMFileName);

		bool CanConvertFile(string inputAudioFile);
	}
}
