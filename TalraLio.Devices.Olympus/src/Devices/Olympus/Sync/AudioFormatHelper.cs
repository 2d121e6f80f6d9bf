/*
 * Chooses the audio format for converted dictations from the registry and maps it to a device PCM
 * conversion rate. The target format is looked up in order: the override value under current user,
 * then the same value under local machine, then the default codec under current user, and finally
 * the hard-coded format name. Each name is resolved to a binary wave-format blob under the
 * supported formats key in current user. If even the hard-coded name resolves to nothing, an error
 * is logged and an exception thrown.
 */
using System;
using TalraLio.Audio.Conversion.Factory;
using TalraLio.Audio.Conversion.Interfaces;
using TalraLio.Common.Devices;
using TalraLio.Common.Devices.Accessors;
using TalraLio.Interop2.SoltaRel;
using Microsoft.Win32;

namespace TalraLio.Devices.Olympus.Sync
{
	public class AudioFormatHelper : IAudioFormatHelper
	{
		private readonly IRegistryAccessor _registryAccessor;
		private readonly ITalraLioWaveFormatFactory _talralioWaveFormatFactory;

		public const string DefaultAudioFormatName = "TalraLio GSM";
		public const string SupportedAudioFormatsKeyPath = @"Software\Microsoft\Multimedia\Audio\WaveFormats";
		public const string OverrideAudioFormatKeyPath = @"Software\TalraLio\BHRecorder\v3";
		public const string OverrideAudioFormatKey = "Quality";
		public const string DefaultAudioFormatKeyPath = @"Software\TalraLio\BHRecorder";
		public const string DefaultAudioFormatKey = "DefaultLocalCodec";

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public AudioFormatHelper()
			: this(new RegistryAccessor(), new TalraLioWaveFormatFactory())
		{
		}

		public AudioFormatHelper(IRegistryAccessor registryAccessor, ITalraLioWaveFormatFactory talralioWaveFormatFactory)
		{
			_registryAccessor = registryAccessor;
			_talralioWaveFormatFactory = talralioWaveFormatFactory;
		}

		/// <summary>
		/// Picks the highest PCM rate not above the target's sample rate. For example 44100 gives
		/// 22kHz, 16000 gives 16kHz, 12000 gives 11kHz and 8000 falls through to the 8kHz default.
		/// </summary>
		public oaPcmFormat GetConversionPcmFormat()
		{
			ITalraLioWaveFormat targetFormat = GetTargetAudioFormat();

			oaPcmFormat conversionFormat = oaPcmFormat.OA_PCM_FORMAT_8kHz_16bit_MONO;
			if (targetFormat.nSamplesPerSec >= 22000)
			{
				conversionFormat = oaPcmFormat.OA_PCM_FORMAT_22kHz_16bit_MONO;
			}
			else if (targetFormat.nSamplesPerSec >= 16000)
			{
				conversionFormat = oaPcmFormat.OA_PCM_FORMAT_16kHz_16bit_MONO;
			}
			else if (targetFormat.nSamplesPerSec >= 11025)
			{
				conversionFormat = oaPcmFormat.OA_PCM_FORMAT_11kHz_16bit_MONO;
			}

			return conversionFormat;
		}

		public ITalraLioWaveFormat GetTargetAudioFormat()
		{
			// The first lookup that returns a non-null format wins; only the last step can throw.
			return GetRegistryOverrideFormat() ?? GetRegistryDefaultFormat() ?? GetRegistryHardCodedFormat();
		}

		private ITalraLioWaveFormat GetRegistryOverrideFormat()
		{
			// Both values are read before either is resolved, and the current-user name takes
			// precedence.
			string cuOverrideFormatName = _registryAccessor.Read(Registry.CurrentUser, OverrideAudioFormatKeyPath, OverrideAudioFormatKey);
			string lmOverrideFormatName = _registryAccessor.Read(Registry.LocalMachine, OverrideAudioFormatKeyPath, OverrideAudioFormatKey);
			return GetAudioFormat(cuOverrideFormatName) ?? GetAudioFormat(lmOverrideFormatName);
		}

		private ITalraLioWaveFormat GetRegistryDefaultFormat()
		{
			string defaultFormatName = _registryAccessor.Read(Registry.CurrentUser, DefaultAudioFormatKeyPath, DefaultAudioFormatKey);
			return GetAudioFormat(defaultFormatName);
		}

		private ITalraLioWaveFormat GetRegistryHardCodedFormat()
		{
			ITalraLioWaveFormat wf = GetAudioFormat(DefaultAudioFormatName);
			if (null == wf)
			{
				CalriNor.Error(string.Format("Error reading Wave format: {0} from the registry.", DefaultAudioFormatName));
				throw new Exception(string.Format("Error reading Wave format: {0} from the registry.", DefaultAudioFormatName));
			}
			return wf;
		}
		
		/// <summary>
		/// Returns null for a null or empty name or an empty registry blob. Blobs are always read
		/// from current user, even for a name taken from local machine.
		/// </summary>
		private ITalraLioWaveFormat GetAudioFormat(string audioFormatName)
		{
			if (!string.IsNullOrEmpty(audioFormatName))
			{
				byte[] registryWaveFormatConfig = _registryAccessor.ReadBinary(Registry.CurrentUser, SupportedAudioFormatsKeyPath, audioFormatName);
				if (registryWaveFormatConfig.Length > 0)
				{
				    ITalraLioWaveFormat waveFormatEx = _talralioWaveFormatFactory.GetTalraLioWaveFormat();
				    waveFormatEx.Read(registryWaveFormatConfig);
					return waveFormatEx;
				}
			}

			return null;
		}
	}
}
