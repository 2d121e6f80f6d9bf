/*
 * Checks a converted WAV file against the registry-controlled validation settings and throws when
 * it fails. Validation first checks that the file is long enough to hold the data chunk at its
 * offset. It then converts the data length to milliseconds and compares it to the expected length,
 * allowing a configurable tolerance.
 */
using System;
using TalraLio.Common.Devices.Accessors;
using Microsoft.Win32;

namespace TalraLio.Devices.Olympus.Sync
{
	public class AudioLengthValidator : IAudioLengthValidator
	{
		public const string DeviceSyncSettingsKeyPath = @"SOFTWARE\TalraLio\DeviceSync\Settings";
		public const string DeviceSyncSettingValidateAudioLengthKey = "ValidateAudioLengthOnImport";
		public const string DeviceSyncSettingToleranceKey = "ImportedAudioDurationToleranceInMilliSeconds";
		/// <summary>
		/// Milliseconds allowed when the tolerance value is absent from the registry.
		/// </summary>
		private const int DefaultDurationTolerance = 250;

		private readonly IRegistryAccessor _registryAccessor;
		private readonly IWaveImports _waveImports;
	    private readonly IFileInfoWrapper _fileInfoWrapper;

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public AudioLengthValidator()
            : this(new RegistryAccessor(), new WaveImports(new FileAccessor()), new FileInfoWrapper())
		{
		}

        public AudioLengthValidator(IRegistryAccessor registryAccessor, IWaveImports waveImports, IFileInfoWrapper fileInfoWrapper)
        {
            _registryAccessor = registryAccessor;
            _waveImports = waveImports;
            _fileInfoWrapper = fileInfoWrapper;
        }
	    
		public int GetWaveFileDuration(string fileName)
		{
			return _waveImports.GetWaveFileDuration(fileName);
		}

		public void ValidateWavFile(string audioFile, long expectedLength)
		{
			// Validation runs only when the setting is exactly 1; a missing value defaults to 1.
			int validSetting = _registryAccessor.ReadDword(Registry.LocalMachine, DeviceSyncSettingsKeyPath, DeviceSyncSettingValidateAudioLengthKey, 1);

			if (validSetting == 1)
			{
				long audioDataLength;
				long dataOffset;
				_waveImports.GetWaveFileDataLengths(audioFile, out audioDataLength, out dataOffset);
				ValidateFileLength(audioFile, audioDataLength, dataOffset);

				ValidateAudioLength(audioFile, expectedLength, audioDataLength);
			}
		}

		private void ValidateAudioLength(string audioFile, long expectedLength, long audioDataLength)
		{
			Audio.FileConverter.Structures.WaveFormatEx wfex = _waveImports.GetWaveFormat(audioFile);
			// Bytes divided by average bytes per second, in milliseconds. For example 16000 bytes
			// at 16000 bytes per second gives 1000 ms.
			long actualAudioDataLength = (long) ((double) audioDataLength/wfex.nAvgBytesPerSec*1000.0);

			int validationTolerance = _registryAccessor.ReadDword(Registry.LocalMachine, DeviceSyncSettingsKeyPath,
				DeviceSyncSettingToleranceKey, DefaultDurationTolerance);

			// Only a shortfall fails. With 1300 ms expected, 1000 ms actual and 250 ms tolerance,
			// the difference is 300 and this throws, while a longer actual length gives a negative
			// difference and passes.
			if (expectedLength - actualAudioDataLength > validationTolerance)
			{
				throw new Exception("Conversion failed, audio lengths are not within tolerance.");
			}
		}

		private void ValidateFileLength(string audioFile, long audioDataLength, long dataOffset)
		{
		    long fileLength = _fileInfoWrapper.GetFileLength(audioFile);

		    // The file may be longer than offset plus data, but not shorter.
		    if (fileLength < audioDataLength + dataOffset)
			{
				throw new Exception("Conversion failed, file lengths do not match.");
			}
		}
	}
}
