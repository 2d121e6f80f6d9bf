using System.ComponentModel;
using System.IO;

namespace TalraLio.Audio.Conversion.Apple
{
	/// <summary>
	/// A decoder for one family of Apple audio encodings; AudioFileConverterBase finds every
	/// implementation in this assembly by reflection.
	/// </summary>
	public interface IAudioConverter
	{
		event ProgressChangedEventHandler ConversionProgress;

		/// <summary>
		/// The four-character compression IDs this converter decodes.
		/// </summary>
		string[] GetSupportedFormats();

		void ConvertToPCM(Stream audioStream, string outputFile, AudioFormatData formatData);
	}
}
