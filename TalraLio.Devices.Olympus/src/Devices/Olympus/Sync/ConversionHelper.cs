/*
 * Converts one device dictation into a WAV file in the configured target format and records the
 * result in the sync file details. Files whose quality is not MP3, WMA or PCM first go through the
 * file control to an intermediate PCM WAV, waiting on a progress-event task. That file is
 * validated against its own reported duration. The input, converted or original, is then passed to
 * the conversion worker, whose progress is forwarded to the sync control. The result is validated
 * again against the file's audio duration. The intermediate file is always deleted, while the
 * final file is returned to the caller.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Talralio.Audio.Conversion.Worker;
using TalraLio.Common.Devices;
using TalraLio.Common.Devices.Accessors;
using TalraLio.Devices.CommonInterfaces;
using TalraLio.Interop2.SoltaRel;

namespace TalraLio.Devices.Olympus.Sync
{
	internal class ConversionHelper : IConversionHelper
	{
		private readonly IBHSyncControl _syncControl;
		private readonly IAudioFormatHelper _audioFormatHelper;
		private readonly IProgressEventFactory _progressEventFactory;
		private readonly IOAFileControl _fileControl;
		private readonly IConversionWorker _conversionWorker;
		private readonly IFileAccessor _fileAccessor;
		private readonly IAudioLengthValidator _audioLengthValidator;
		private readonly string _encryptionPassword;

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		internal ConversionHelper(IBHSyncControl syncControl, string encryptionPassword)
			: this(syncControl, encryptionPassword, new AudioFormatHelper(), new ProgressEventFactory(syncControl), 
			new OAFileControl(), new ConversionWorker(), new FileAccessor(), new AudioLengthValidator())
		{
		}

		internal ConversionHelper(IBHSyncControl syncControl, string encryptionPassword, IAudioFormatHelper audioFormatHelper, IProgressEventFactory progressEventFactory,
			IOAFileControl fileControl, IConversionWorker conversionWorker, IFileAccessor fileAccessor, IAudioLengthValidator audioLengthValidator)
		{
			_syncControl = syncControl;
			_encryptionPassword = encryptionPassword;
			_audioFormatHelper = audioFormatHelper;
			_progressEventFactory = progressEventFactory;
			_fileControl = fileControl;
			_conversionWorker = conversionWorker;
			_fileAccessor = fileAccessor;
			_audioLengthValidator = audioLengthValidator;

			// Subscribed once for the life of this helper, so every ConvertAudioFile progress
			// report reaches the sync control.
			conversionWorker.ProgressUpdateEvent += OnConversionProgressUpdate;
		}

		public (string, TimeSpan) Convert(int dictationIndex, DeviceSyncFileDetails fileDetails, OAFile audioFile)
		{
			string input = audioFile.FileFullPath;
			// Path.GetTempFileName returns a full path, so Combine yields that path and only the
			// extension is changed to .wav.
			string dssTempFile = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), Path.GetTempFileName()), ".wav");
			string workTempFile = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), Path.GetTempFileName()), ".wav");
			TimeSpan length;

			try
			{
				if (IsDSS(audioFile))
				{
					// The duration is read from the source before conversion, to check the
					// intermediate WAV against it.
					var duration = TimeSpan.FromMilliseconds(_fileControl.GetDssFileInterface(input).AudioDuration);
					OAProgressEvent progressEvent = _progressEventFactory.CreateDeviceConversionProgressEvent(dictationIndex, out var task);
					oaPcmFormat format = _audioFormatHelper.GetConversionPcmFormat();
					_fileControl.Convert(audioFile, dssTempFile, format, _encryptionPassword, null, oaProcessingMode.OA_FILECONTROL_PROCESSING_MODE_ASYNC, progressEvent);
					// The file control runs asynchronously; this blocks until the progress event
					// completes or faults the task. A fault surfaces as an exception handled
					// below.
					Task.WaitAll(task.Task);
					input = dssTempFile;

					_audioLengthValidator.ValidateWavFile(dssTempFile, (long)duration.TotalMilliseconds);
				}

				// Reads from the intermediate WAV when one was made, otherwise from the device
				// file path.
				_conversionWorker.ConvertAudioFile(dictationIndex, input, workTempFile, _audioFormatHelper.GetTargetAudioFormat());
				length = TimeSpan.FromMilliseconds(_audioLengthValidator.GetWaveFileDuration(workTempFile));
				_audioLengthValidator.ValidateWavFile(workTempFile, audioFile.AudioDuration);

				// Set only after both validations pass.
				fileDetails.TemporaryFilename = workTempFile;
				fileDetails.IsDownloaded = true;
			}
			catch (Exception ex)
			{
				CalriNor.Error($"ConversionHelper - Failed to convert dictation index: {dictationIndex} error: {Environment.NewLine}{Environment.NewLine}{ex}");
				// Logged with the dictation index and rethrown unchanged to the caller.
				throw;
			}
			finally
			{
				// Runs on success and failure; only the intermediate file is removed here.
				if (_fileAccessor.Exists(dssTempFile))
				{
					_fileAccessor.Delete(dssTempFile);
				}
			}

			return (workTempFile, length);
		}

		private bool IsDSS(OAFile audioFile)
		{
			// Any quality other than MP3, WMA or PCM counts as DSS and takes the two-stage path.
			return audioFile.AudioQuality != oaAudioQuality.OA_AUDIO_QUALITY_MP3
				&& audioFile.AudioQuality != oaAudioQuality.OA_AUDIO_QUALITY_WMA
				&& audioFile.AudioQuality != oaAudioQuality.OA_AUDIO_QUALITY_PCM;
		}

		private void OnConversionProgressUpdate(int dictationindex, int progresspercentage)
		{
			_syncControl.DownloadProgress((uint)progresspercentage, (uint)dictationindex);
		}
	}
}
