using System;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.Conversion.Common.Helpers;
using TalraLio.Audio.Container.Selmeria;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.FileConverter.Apple;
using TalraLio.Audio.FileConverter.NAudio;
using TalraLio.Audio.FileConverter.Structures;
using TalraLio.Audio.FileConverter.Wav;
using WaveFormatEx = TalraLio.Audio.FileConverter.Structures.WaveFormatEx;

namespace TalraLio.Audio.FileConverter
{
    /// <summary>
    /// This class performs audio file conversions from any application based on the TalraLio SELMERIA file format.
    /// Methods are available to convert common source files to SELMERIA format as well as converting SELMERIA files back to WAV format.
    /// </summary>
    public class ConversionManager : IConversionManager, IDisposable
    {
        /// <summary>
        /// Twelve bytes is enough for the longest header check in ReadFileType: the RIFF tag at
        /// offsets 0-3 and the WAVE tag at offsets 8-11.
        /// </summary>
        private const int HeaderBufferLength = 12;
        private readonly IWavToSelmeriaConverter _wavToSelmeriaConverter;
        private readonly IFileUtilities _fileUtilities;
        private readonly IAudioCommon _audioCommon;
        private bool _disposed;
        private readonly IAudioEventLogger _eventLogger;
        private readonly IWaveStreamProvider _waveStreamProvider;
        private readonly IAudioConverterFactory _converterFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversionManager"/> class.
        /// </summary>
        /// <param name="eventLogger">The event logger that the <see cref="ConversionManager"/> will log all details.</param>
        public ConversionManager(IAudioEventLogger eventLogger)
            : this(new WavToSelmeriaConverter(eventLogger), new FileUtilities(), eventLogger, new WaveStreamProvider(), new AudioConverterFactory(), AudioCommon.Instance)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversionManager"/> class with injected dependencies.
        /// </summary>
        /// <param name="wavToSelmeriaConverter">A class that converts from WAV to SELMERIA</param>
        /// <param name="fileUtilities">A service that contains file utilities</param>
        /// <param name="eventLogger">The event logger that the <see cref="ConversionManager"/> will log all details.</param>
        /// <param name="waveStreamProvider">The wave stream provider</param>
        /// <param name="converterFactory">A class factory for creating <see cref="IAudioConversion"/> instances.</param>
        /// <param name="audioCommon">An instance of <see cref="IAudioCommon"/></param>
        internal ConversionManager(IWavToSelmeriaConverter wavToSelmeriaConverter, IFileUtilities fileUtilities, IAudioEventLogger eventLogger, IWaveStreamProvider waveStreamProvider, IAudioConverterFactory converterFactory, IAudioCommon audioCommon)
        {
            _wavToSelmeriaConverter = wavToSelmeriaConverter;
            _fileUtilities = fileUtilities;
            _eventLogger = eventLogger;
            _waveStreamProvider = waveStreamProvider;
            _converterFactory = converterFactory;
            _audioCommon = audioCommon;
        }

        /// <summary>
        /// This method will convert the source audio file to a SELMERIA file with compression applied (if enabled).
        /// The output file will be of the same name but the extension will be SELMERIA.
        /// Supported input assets are SELMERIA, WAV, DSS, DS2, AIFF, AIF, AIFC, CAF, Amr, AAC, M4A, WMA or MP3.
        /// The selmeria file's encryption key and GUID are updated, if so configured (see <paramref name="securityInfo"/>)
        /// </summary>
        /// <param name="srcAudioFilePath">The full path to the source audio file to be converted to SELMERIA</param>
        /// <param name="targetWaveFormatEx">The format of data in the selmeria</param>
        /// <param name="securityInfo">Encryption key for the file</param>
        /// <param name="deleteAfterConversion">optional, whether to delete the source audio file after conversion, default is false</param>
        /// <returns>
        /// an object containing a result code, error code and the length of the resultant audio in the selmeria
        /// </returns>
        public IAudioConversionResult ConvertFileToSelmeria(
            string srcAudioFilePath,
            WaveFormatEx targetWaveFormatEx,
            SecurityInfo securityInfo, bool deleteAfterConversion = false)
        {
            return ConvertFileToSelmeria(srcAudioFilePath, targetWaveFormatEx, securityInfo, string.Empty, deleteAfterConversion);
        }

        /// <summary>
        /// This method will convert the source audio file to a SELMERIA file with compression applied (if enabled).
        /// The output file will be of the same name but the extension will be SELMERIA.
        /// Supported input assets are SELMERIA, WAV, DSS, DS2, AIFF, AIF, AIFC, CAF, Amr, AAC, M4A, WMA or MP3.
        /// The selmeria file's encryption key and GUID are updated, if so configured (see <paramref name="securityInfo"/>)
        /// </summary>
        /// <param name="srcAudioFilePath">The full path to the source audio file to be converted to SELMERIA</param>
        /// <param name="targetWaveFormatEx">The format of data in the selmeria</param>
        /// <param name="securityInfo">Encryption key for the file</param>
        /// <param name="password">The password for encrypted source audio files</param>
        /// <param name="deleteAfterConversion">optional, whether to delete the source audio file after conversion, default is false</param>
        /// <returns>
        /// an object containing a result code, error code and the length of the resultant audio in the selmeria
        /// </returns>
        public IAudioConversionResult ConvertFileToSelmeria(
            string srcAudioFilePath,
            WaveFormatEx targetWaveFormatEx,
            SecurityInfo securityInfo, string password, bool deleteAfterConversion = false)
        {
            // This path is a scratch WAV next to the source. The Apple and NAudio branches write
            // to it directly, while the DS and legacy converters replace it with the path they
            // return. Whatever it holds when the method ends is deleted in the finally block,
            // unless it names the source itself (ignoring case).
            string destWavFile = Path.ChangeExtension(srcAudioFilePath, "wav");
            try
            {
                string outputFilePath;
                TimeSpan lengthAudioRecording;

                // The type comes from header bytes where a signature exists and from the extension
                // otherwise. See ReadFileType for the order of checks.
                switch (ReadFileType(srcAudioFilePath))
                {
                    // A SELMERIA source is returned as it is. It is opened only to read its length,
                    // which needs the caller's securityInfo. It is never deleted, even when
                    // deleteAfterConversion is set.
                    case Models.FileType.Selmeria:
                        // Don't need to convert the file...
                        return new AudioConversionResult()
                               {
                                   Result = ConversionResult.Success,
                                   AudioLength = GetAudioLength(srcAudioFilePath, securityInfo),
                                   OutputFilePath = srcAudioFilePath
                               };
                    case Models.FileType.Dss:
                    case Models.FileType.Ds2:
                        // The vendor is the byte at offset 8 of the file. Only values 1 to 3 map
                        // to a supported vendor.
                        switch (GetDssVendor(srcAudioFilePath))
                        {
                            case DSSVendor.Olympus:
                            case DSSVendor.Grundig:
                            case DSSVendor.Philips:
                                using (IAudioConverter converter = _converterFactory.CreateDsConverter())
                                {
                                    // The returned path is stored in destWavFile so that the
                                    // finally block removes this intermediate WAV, even if the SELMERIA
                                    // step that follows throws.
                                    destWavFile = converter.ConvertFile(srcAudioFilePath, password);
                                }

                                // Create compressed SELMERIA file
                                (outputFilePath, lengthAudioRecording) = _wavToSelmeriaConverter.ConvertWavToSelmeria(destWavFile, securityInfo, targetWaveFormatEx);
                                break;
                            // An unknown DSS vendor returns Error rather than NotSupported. It is
                            // logged as a warning and nothing is thrown.
                            default:
                                string errorMessage = "The source audio file is an unsupported DSS type, source file: '" + srcAudioFilePath + "'";
                                _eventLogger.LogWarning(errorMessage);
                                return new AudioConversionResult() { Result = ConversionResult.Error, ErrorMessage = errorMessage };
                        }

                        break;
                    case Models.FileType.Wav:
                        (outputFilePath, lengthAudioRecording) = _wavToSelmeriaConverter.ConvertWavToSelmeria(srcAudioFilePath, securityInfo, targetWaveFormatEx);
                        break;
                    case Models.FileType.Aiff:
                    case Models.FileType.Caf:
                    case Models.FileType.AiffIMA4:
                        using (IAudioConverter converter = _converterFactory.CreateLegacyConverter())
                        {
                            destWavFile = converter.ConvertFile(srcAudioFilePath);
                        }

                        // Create compressed SELMERIA file
                        (outputFilePath, lengthAudioRecording) = _wavToSelmeriaConverter.ConvertWavToSelmeria(destWavFile, securityInfo, targetWaveFormatEx);
                        break;
                    case Models.FileType.CafIMA4:
                        IAppleConverter appleConverter = _converterFactory.CreateAppleConverter();

                        // The Apple converter writes to destWavFile itself. A false result is
                        // turned into an exception, which the general catch below reports as
                        // Failed.
                        if (!appleConverter.ConvertFile(srcAudioFilePath, destWavFile))
                        {
                            throw new AudioConversionException("No audio converter could be found for the source caf file: '" + srcAudioFilePath + "'");
                        }

                        // Create compressed SELMERIA file
                        (outputFilePath, lengthAudioRecording) = _wavToSelmeriaConverter.ConvertWavToSelmeria(destWavFile, securityInfo, targetWaveFormatEx);
                        break;
                    case Models.FileType.Amr:
                    case Models.FileType.Aac:
                    case Models.FileType.Wma:
                    case Models.FileType.MP3:
                        NAudio.IAudioConverter naudioConverter = _converterFactory.CreateConverter();
                        // This converter receives the target format as well, so the intermediate
                        // WAV is produced in that format before the SELMERIA step.
                        naudioConverter.ConvertToWav(srcAudioFilePath, destWavFile, targetWaveFormatEx);

                        // Create compressed SELMERIA file
                        (outputFilePath, lengthAudioRecording) = _wavToSelmeriaConverter.ConvertWavToSelmeria(destWavFile, securityInfo, targetWaveFormatEx);
                        break;
                    // Unrecognised inputs give NotSupported and a warning. No exception is thrown,
                    // and the source is left in place.
                    default:
                        string message = "The source audio file format is not support, source file: '" + srcAudioFilePath + "'";
                        _eventLogger.LogWarning(message);
                        return new AudioConversionResult() { Result = ConversionResult.NotSupported, ErrorMessage = message };
                }

                // Only successful conversions reach this point. The comparison keeps a source that
                // is also the output from being deleted.
                if (deleteAfterConversion && srcAudioFilePath != outputFilePath)
                {
                    _fileUtilities.SafeDelete(srcAudioFilePath);
                }

                return new AudioConversionResult
                       {
                           Result = ConversionResult.Success,
                           AudioLength = lengthAudioRecording,
                           OutputFilePath = outputFilePath
                       };
            }
            catch (ThreadAbortException ex)
            {
                // On .NET Framework the runtime raises the abort again when this catch block ends,
                // unless ResetAbort is called. The caller may therefore see the exception instead
                // of this result.
                _eventLogger.LogInformation("ConvertFileToSelmeria was interrupted by a ThreadAbortException");
                return new AudioConversionResult() { Result = ConversionResult.Failed, ErrorMessage = ex.Message };
            }
            catch (Exception ex)
            {
                // The log gets the full exception text with only the file name. The caller's
                // result carries just ex.Message.
                var errorMessageBuilder = new StringBuilder();
                errorMessageBuilder.AppendLine("ConvertFileToSelmeria failed to convert source file '" + Path.GetFileName(srcAudioFilePath) + "'");
                errorMessageBuilder.AppendLine(ex.ToString());
                _eventLogger.LogError(errorMessageBuilder.ToString());
                return new AudioConversionResult() { Result = ConversionResult.Failed, ErrorMessage = ex.Message };
            }
            finally
            {
                // Ensure that the temporary file has been deleted
                if (!string.IsNullOrEmpty(destWavFile) && !string.Equals(destWavFile, srcAudioFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    _fileUtilities.SafeDelete(destWavFile);
                }
            }
        }

        private TimeSpan GetAudioLength(string selmeriaFilePath, SecurityInfo securityInfo)
        {
            // The reader needs the same securityInfo that the container was written with in order
            // to open it.
            using (IWaveStreamReader reader = _waveStreamProvider.OpenRead(_fileUtilities.Open(selmeriaFilePath, FileMode.Open, FileAccess.Read), securityInfo))
                return reader.TotalTime;
        }

        /// <summary>
        /// This method will convert a SELMERIA file to a standard WAV file in the defined location.
        /// If the SELMERIA file is not a valid dictation file then an exception will be thrown.
        /// </summary>
        /// <param name="selmeriaFileName">The filename of the source SELMERIA</param>
        /// <param name="destWavFile">The filepath of the destination WAV file</param>
        /// <param name="securityInfo">Encryption settings for the file</param>
        public void ExtractWavFromSelmeriaFile(string selmeriaFileName, string destWavFile, SecurityInfo securityInfo)
        {
            // Overloads without a password pass overrideProtection as true, so a protected file is
            // unlocked internally instead of being checked against a password.
            ExtractWavFromSelmeriaFileInternal(selmeriaFileName, destWavFile, null, securityInfo, true, null);
        }

        /// <summary>
        /// This method will convert a SELMERIA file, encrypted with the <paramref name="password"/> provided, to a standard WAV file in the defined location.
        /// If the SELMERIA file is not a valid dictation file then an exception will be thrown.
        /// </summary>
        /// <param name="selmeriaFileName">The filename of the source SELMERIA</param>
        /// <param name="destWavFile">The filepath of the destination WAV file</param>
        /// <param name="securityInfo">Encryption settings for the input file</param>
        /// <param name="password">The password of the source SELMERIA file</param>
        public void ExtractWavFromSelmeriaFile(string selmeriaFileName, string destWavFile, SecurityInfo securityInfo, string password)
        {
            // With a password, overrideProtection is false, and a wrong password raises a
            // SecurityException.
            ExtractWavFromSelmeriaFileInternal(selmeriaFileName, destWavFile, null, securityInfo, false, password);
        }

        /// <summary>
        /// This method will convert a SELMERIA file to a standard WAV file in the defined location.
        /// If the SELMERIA file is not a valid dictation file then an exception will be thrown.
        /// </summary>
        /// <param name="selmeriaFileName">The filename of the source SELMERIA</param>
        /// <param name="destWavFile">The filepath of the destination WAV file</param>
        /// <param name="securityInfo">Encryption settings for the file</param>
        /// <param name="targetWaveFormatEx">The target format of the wav file after extraction</param>
        public void ExtractWavFromSelmeriaFile(string selmeriaFileName, string destWavFile, SecurityInfo securityInfo, WaveFormatEx targetWaveFormatEx)
        {
            ExtractWavFromSelmeriaFileInternal(selmeriaFileName, destWavFile, targetWaveFormatEx, securityInfo, true, null);
        }

        /// <summary>
        /// This method will convert a SELMERIA file, encrypted with the <paramref name="password"/> provided, to a standard WAV file in the defined location.
        /// If the SELMERIA file is not a valid dictation file then an exception will be thrown.
        /// </summary>
        /// <param name="selmeriaFileName">The filename of the source SELMERIA</param>
        /// <param name="destWavFile">The filepath of the destination WAV file</param>
        /// <param name="securityInfo">Encryption settings for the input file</param>
        /// <param name="targetWaveFormatEx">The target format of the wav file after extraction</param>
        /// <param name="password">The password of the source SELMERIA file</param>
        public void ExtractWavFromSelmeriaFile(string selmeriaFileName, string destWavFile, SecurityInfo securityInfo, WaveFormatEx targetWaveFormatEx, string password)
        {
            ExtractWavFromSelmeriaFileInternal(selmeriaFileName, destWavFile, targetWaveFormatEx, securityInfo, false, password);
        }

        private void ExtractWavFromSelmeriaFileInternal(string selmeriaFileName, string destWavFile, WaveFormatEx targetWaveFormatEx, SecurityInfo securityInfo, bool overrideProtection, string password)
        {
            // Validation runs outside the try and before the delete below. A bad name or missing
            // file therefore throws unwrapped and leaves any existing destination untouched.
            ValidateSelmeriaFile(selmeriaFileName);

            // Clean up the destination file
            _fileUtilities.SafeDelete(destWavFile);
            _fileUtilities.SetAttributes(selmeriaFileName, FileAttributes.Normal);

            try
            {
                using (Stream sourceFile = _fileUtilities.Open(selmeriaFileName, FileMode.Open, FileAccess.Read))
                using (IWaveStreamReader selmeria = _waveStreamProvider.OpenRead(sourceFile, securityInfo))
                {
                    // This must run before any audio is read from the reader, because a protected
                    // stream stays locked until it succeeds.
                    ValidateProtection(selmeria, overrideProtection, password);

                    // With no target format, or one that already matches, the audio is copied raw.
                    // Any other target is re-encoded by the converter.
                    if (targetWaveFormatEx == null || _audioCommon.IsSameFormat(selmeria.WaveFormat, targetWaveFormatEx))
                    {
                        using (Stream targetFile = _fileUtilities.Open(destWavFile, FileMode.Create, FileAccess.ReadWrite))
                        {
                            selmeria.CopyTo(targetFile);

                            //make sure that the resulting file has an even number of bytes
                            if (targetFile.Length % 2 == 1L)
                            {
                                // Seeking to the end makes the pad byte append, whatever position
                                // the copy left. The header is rewritten with the audio length
                                // plus that byte. For example, a 1,001-byte file becomes 1,002
                                // bytes, and selmeria.Length + 1 is recorded.
                                targetFile.Seek(targetFile.Length, SeekOrigin.Begin);
                                targetFile.WriteByte(0);
                                targetFile.UpdateWaveHeader(selmeria.Length + 1);
                            }
                        }
                    }
                    else
                    {
                        NAudio.IAudioConverter converter = _converterFactory.CreateConverter();
                        converter.ConvertToWav(selmeria, destWavFile, targetWaveFormatEx);
                    }
                }
            }
            catch (Exception ex) when (ex is AudioConversionException || ex is SecurityException)
            {
                // Own exceptions and password failures pass through unchanged, so callers can tell
                // a wrong password from a failed conversion. Everything else is wrapped below with
                // the file name.
                throw;
            }
            catch (Exception ex)
            {
                string msg = "Failed to extract wav file from '" + selmeriaFileName + "',  error: " + ex.Message;
                throw new AudioConversionException(msg, ex);
            }
        }

        /// <summary>
        /// An unprotected stream needs nothing. With overrideProtection set, only a stream
        /// implementing IInternalWaveStream is unlocked, and any other stream is left as it is
        /// without an error.
        /// </summary>
        private static void ValidateProtection(IWaveStreamReader stream, bool overrideProtection, string password)
        {
            if (stream.IsProtected)
            {
                if (overrideProtection)
                {
                    (stream as IInternalWaveStream)?.UnlockInternal();
                }
                else if (!stream.Unlock(password))
                {
                    throw new SecurityException("The password provided did not match that of the selmeria file");
                }
            }
        }

        /// <summary>
        /// The extension test is case-insensitive under the current culture and runs before the
        /// existence check. A missing file with a wrong name reports the name problem.
        /// </summary>
        private void ValidateSelmeriaFile(string selmeriaFileName)
        {
            // Validate that the selmeria file exists
            if (!selmeriaFileName.EndsWith(".selmeria", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new AudioConversionException("Invalid dictation filename: " + selmeriaFileName);
            }

            if (!_fileUtilities.Exists(selmeriaFileName))
            {
                throw new AudioConversionException("The specified SELMERIA file does not exist: " + selmeriaFileName);
            }
        }

        /// <summary>
        /// The order matters. SELMERIA needs both structured storage and the .selmeria extension. The header
        /// signatures come next and ignore the extension, except for AMR, which needs both. The
        /// remaining types are decided by extension alone.
        /// </summary>
        internal Models.FileType ReadFileType(string fileName)
        {
            string fileExtension = Path.GetExtension(fileName).ToLower();

            // Is it a SELMERIA file?
            if (_fileUtilities.IsStructuredStorageFile(fileName) && fileExtension.Equals(".selmeria", StringComparison.InvariantCultureIgnoreCase))
            {
                return Models.FileType.Selmeria;
            }

            byte[] buffer;
            using (Stream file = _fileUtilities.OpenRead(fileName))
            using (BinaryReader reader = new BinaryReader(file))
            {
                // The header is read into memory and the file closed before any checks, because
                // the Apple branches open the file again.
                buffer = reader.ReadBytes(HeaderBufferLength);
            }

            // Is it a Dss file?
            if (buffer[1] == 'd' && buffer[2] == 's' && (buffer[3] == 's'))
            {
                return Models.FileType.Dss;
            }

            // Is it a Ds2 file?
            if (buffer[1] == 'd' && buffer[2] == 's' && (buffer[3] == '2'))
            {
                return Models.FileType.Ds2;
            }

            // Is it a Ds2 encrypted file?
            if (buffer[1] == 'e' && buffer[2] == 'n' && buffer[3] == 'c')
            {
                // Encrypted DS2 files share the Ds2 type. The password is applied later by the DS
                // converter.
                return Models.FileType.Ds2;
            }

            // Is it a Wav file?
            if ((buffer[0] == 'R' && buffer[1] == 'I' && buffer[2] == 'F' && buffer[3] == 'F') &&
                (buffer[8] == 'W' && buffer[9] == 'A' && buffer[10] == 'V' && buffer[11] == 'E'))
            {
                return Models.FileType.Wav;
            }

            // Is it an amr file?
            if (fileExtension.Equals(".amr", StringComparison.InvariantCultureIgnoreCase) && buffer[0] == (byte)'#' && buffer[1] == (byte)'!' && buffer[2] == (byte)'A' && buffer[3] == (byte)'M' && buffer[4] == (byte)'R' && buffer[5] == (byte)'\n')
            {
                return Models.FileType.Amr;
            }

            // Is it an Apple uncompressed format file?
            if (fileExtension.Equals(".aiff", StringComparison.InvariantCultureIgnoreCase) ||
                fileExtension.Equals(".aif", StringComparison.InvariantCultureIgnoreCase) ||
                fileExtension.Equals(".aifc", StringComparison.InvariantCultureIgnoreCase))
            {
                IAppleConverter converter = _converterFactory.CreateAppleConverter();
                converter.CanConvertFile(fileName);
                return Models.FileType.Aiff;
            }

            if (fileExtension.Equals(".caf", StringComparison.InvariantCultureIgnoreCase))
            {
                IAppleConverter converter = _converterFactory.CreateAppleConverter();
                // A CAF file the Apple converter accepts is CafIMA4 and goes to that converter.
                // Any other CAF file is handled by the legacy converter.
                if (converter.CanConvertFile(fileName))
                {
                    return Models.FileType.CafIMA4;
                }

                return Models.FileType.Caf;
            }

            if (fileExtension.Equals(".aac", StringComparison.InvariantCultureIgnoreCase))
            {
                return Models.FileType.Aac;
            }

            if (fileExtension.Equals(".m4a", StringComparison.InvariantCultureIgnoreCase))
            {
                // M4A is routed exactly as AAC.
                return Models.FileType.Aac;
            }

            if (fileExtension.Equals(".mp3", StringComparison.CurrentCultureIgnoreCase))
            {
                return Models.FileType.MP3;
            }

            if (fileExtension.Equals(".wma", StringComparison.CurrentCultureIgnoreCase))
            {
                return Models.FileType.Wma;
            }

            return Models.FileType.Unknown;
        }

        /// <summary>
        /// Reads the single byte at offset 8. A file ending before it makes ReadByte return -1,
        /// which falls to Unsupported.
        /// </summary>
        private DSSVendor GetDssVendor(string filePath)
        {
            using (Stream stream = _fileUtilities.OpenRead(filePath))
            {
                stream.Seek(8, SeekOrigin.Begin);

                int vendor = stream.ReadByte();
                switch (vendor)
                {
                    case 1: return DSSVendor.Philips;
                    case 2: return DSSVendor.Olympus;
                    case 3: return DSSVendor.Grundig;
                    default: return DSSVendor.Unsupported;
                }
            }
        }

        #region IDisposable...

        /// <summary>
        /// Destroys all instances used by this class
        /// </summary>
        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            _disposed = true;
        }

        /// <summary>
        /// Destroys all instances used by this class
        /// </summary>
        ~ConversionManager()
        {
            Dispose(false);
        }

        #endregion IDisposable...
    }
}
