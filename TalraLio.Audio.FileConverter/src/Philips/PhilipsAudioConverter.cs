using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.Conversion.Common.Helpers;
using TalraLio.Interop2;

namespace TalraLio.Audio.FileConverter.Philips
{
    /// <summary>
    /// This class performs the actual conversion to WAV.
    /// </summary>
    internal class PhilipsAudioConverter : IAudioConverter, IDisposable
    {
        private const string WavExtension = ".wav";
        private IDPMControl _philipsControl;
        private readonly IPhilipsDssHelper _philipsDssHelper;
        private readonly IFileAccessor _fileAccessor;
        private readonly IFileUtilities _fileUtilities;
        private bool _disposed;

        /// <summary>
        /// The header bytes of a DSS file.
        /// </summary>
        public readonly byte[] DSSHeader = new byte[] { 2, (byte)'d', (byte)'s', (byte)'s' };

        /// <summary>
        /// The header bytes of a DS2 file.
        /// </summary>
        public readonly byte[] DS2Header = new byte[] { 2, (byte)'d', (byte)'s', (byte)'2' };

        /// <summary>
        /// The header bytes of an encrypted DS2 file.
        /// </summary>
        public readonly byte[] DS2EncryptedHeader = new byte[] { 2, (byte)'e', (byte)'n', (byte)'c' };

        /// <summary>
        /// Initializes a new instance of the <see cref="PhilipsAudioConverter"/> class.
        /// </summary>
        public PhilipsAudioConverter()
            : this(new PhilipsDssHelper(), new FileAccessor(), new FileUtilities())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhilipsAudioConverter"/> class.
        /// </summary>
        /// <param name="philipsDssHelper">The philips DSS helper.</param>
        /// <param name="fileAccessor">A <see cref="IFileAccessor"/> implementation to access file systems.</param>
        /// <param name="fileUtilities">A <see cref="IFileUtilities"/> implementation to perform file system activities.</param>
        internal PhilipsAudioConverter(IPhilipsDssHelper philipsDssHelper, IFileAccessor fileAccessor, IFileUtilities fileUtilities)
        {
            _philipsDssHelper = philipsDssHelper;
            _fileAccessor = fileAccessor;
            _fileUtilities = fileUtilities;
        }

        /// <summary>
        /// Gets or sets the Philips DPM Control interface.
        /// </summary>
        public IDPMControl DpmControl
        {
            // The COM control is created on first use unless one was assigned. Dispose releases
            // whichever instance is held.
            get => _philipsControl ?? (_philipsControl = new DPMControlClass());
            set => _philipsControl = value;
        }

        /// <summary>
        /// Converts the source file into a WAV file, returning the path to the converted file.
        /// </summary>
        /// <param name="inputFile">The source file which is to be converted.</param>
        /// <returns>The path of the converted file</returns>
        public string ConvertFile(string inputFile)
        {
            return ConvertFile(inputFile, string.Empty);
        }

        /// <summary>
        /// Converts the source file into a WAV file, returning the path to the converted file.
        /// </summary>
        /// <param name="inputFile">The source file which is to be converted.</param>
        /// <param name="password"> The password for the input file.</param>
        /// <returns>The path of the converted file</returns>
        public string ConvertFile(string inputFile, string password)
        {
            string outputFile;

            // Both checks run before anything is deleted or the control is started, so a rejected
            // input leaves any existing WAV in place.
            if (!_fileAccessor.Exists(inputFile))
            {
                var errorMessageBuilder = new StringBuilder();
                errorMessageBuilder.AppendFormat("The file to be converted {0} does not exist", inputFile);
                throw new AudioConversionException(errorMessageBuilder.ToString());
            }

            if (!IsDssFile(inputFile))
            {
                var errorMessageBuilder = new StringBuilder();
                errorMessageBuilder.AppendFormat("The file to be converted {0} is not a DSS/DS2 file", inputFile);
                throw new AudioConversionException(errorMessageBuilder.ToString());
            }

            // The output always sits beside the input with a .wav extension. ConversionManager
            // relies on this returned path for its cleanup.
            outputFile = Path.ChangeExtension(inputFile, WavExtension);

            try
            {
                // Any existing WAV at the output path is removed first, so an older file cannot be
                // returned as the result.
                _fileUtilities.SafeDelete(outputFile);

                DpmControl.Initialize(false);

                // Whether a password is needed is decided by the control's file info, not by the
                // header. An encrypted file with an empty or null password fails before Decrypt is
                // called.
                IDPMFileInfo philipsInfo = DpmControl.get_FileInfo(inputFile);
                if (!philipsInfo.IsEncrypted)
                {
                    DpmControl.Convert(inputFile, outputFile, dpmAudioFormat.dpmAudioFormat_Unknown, false);
                }
                else
                {
                    if (string.IsNullOrEmpty(password))
                    {
                        throw new AudioConversionException("The source audio file '" + inputFile + "' is encrypted and no password was specified.");
                    }

                    DpmControl.Decrypt(inputFile, outputFile, dpmAudioFormat.dpmAudioFormat_Unknown, false, password);
                }

                DpmControl.Deinitialize();
            }
            catch (ThreadAbortException)
            {
                // Don't catch and log
                throw;
            }
            catch (COMException ex)
            {
                // Only codes defined in PhilipsDpmErrorCodes become AudioConversionException. Any
                // other COM error is rethrown as it is.
                string message = DecodePhilipsResult(ex.ErrorCode);
                if (!string.IsNullOrEmpty(message))
                {
                    throw new AudioConversionException(message);
                }

                throw;
            }

            return outputFile;
        }

        private bool IsDssFile(string fileName)
        {
            // Ten bytes are requested, but only bytes 1 to 3 are compared. A file shorter than ten
            // bytes is never treated as DSS or DS2.
            if (_philipsDssHelper.TryReadBytesFromFile(fileName, 10, out byte[] buffer))
            {
                if (buffer[1] == DSSHeader[1] && buffer[2] == DSSHeader[2] && buffer[3] == DSSHeader[3])
                {
                    return true;
                }

                if (buffer[1] == DS2Header[1] && buffer[2] == DS2Header[2] && buffer[3] == DS2Header[3])
                {
                    return true;
                }

                if (buffer[1] == DS2EncryptedHeader[1] && buffer[2] == DS2EncryptedHeader[2] && buffer[3] == DS2EncryptedHeader[3])
                {
                    return true;
                }
            }

            return false;
        }

        private static string DecodePhilipsResult(int errorCode)
        {
            // A defined code gives "Philips DPM Control failure : " followed by the enum member
            // name. An undefined code gives null.
            return !Enum.IsDefined(typeof(PhilipsDpmErrorCodes), errorCode) ?
                       null :
                       "Philips DPM Control failure : " + ((PhilipsDpmErrorCodes)errorCode).ToString("G");
        }

        private dpmWAVEFORMATEX GetCustomAudioFormat()
        {
            return _philipsDssHelper.GetCustomAudioFormat();
        }

        #region IDisposable...

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources. The host can call this when it is finished using the object to free resources early.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release the COM control as well; false when called from the finalizer.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (_disposed)
            {
                return;
            }

            // The COM object is released only on an explicit Dispose, never from the finalizer.
            if (disposing && _philipsControl != null)
            {
                Marshal.ReleaseComObject(_philipsControl);
                _philipsControl = null;
            }

            _disposed = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="PhilipsAudioConverter"/> class.
        /// </summary>
        ~PhilipsAudioConverter()
        {
            Dispose(false);
        }

        #endregion IDisposable...
    }
}
