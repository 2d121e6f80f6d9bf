// Stand-in for the Philips Device/DSS Processing Module (DPM) COM library's interop types
// (IDPMControl, DPMControlClass, IDPMFileInfo, dpmAudioFormat, dpmWAVEFORMATEX), which the file
// converter (part 009) uses to turn DSS/DS2 dictations into WAV. The DPM codec is not available
// here: the stand-in reads the DSS header itself and reports conversion as unavailable, the way
// the real control fails when it is not installed (a COMException the converter decodes).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2
{
    public enum dpmAudioFormat
    {
        dpmAudioFormat_Unknown = 0
    }

    /// <summary>
    /// The HRESULTs the DPM control raises.
    /// </summary>
    public enum PhilipsDpmErrorCodes
    {
        /// <summary>No DPM codec is installed on this machine.</summary>
        dpmErrorCodecNotAvailable = unchecked((int)0x80040201)
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct dpmWAVEFORMATEX
    {
        public ushort wFormatTag;
        public ushort nChannels;
        public uint nSamplesPerSec;
        public uint nAvgBytesPerSec;
        public ushort nBlockAlign;
        public ushort wBitsPerSample;
        public ushort cbSize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] cbExtra;
    }

    public interface IDPMFileInfo
    {
        bool IsEncrypted { get; }
    }

    public interface IDPMControl
    {
        void Initialize(bool showUI);
        IDPMFileInfo get_FileInfo(string fileName);
        void Convert(string inputFile, string outputFile, dpmAudioFormat format, bool showUI);
        void Decrypt(string inputFile, string outputFile, dpmAudioFormat format, bool showUI, string password);
        void Deinitialize();
    }

    public class DPMControlClass : IDPMControl
    {
        private bool _initialized;

        public void Initialize(bool showUI)
        {
            _initialized = true;
        }

        /// <summary>
        /// A DS2 file whose signature reads "enc" (bytes 1-3) is encrypted.
        /// </summary>
        public IDPMFileInfo get_FileInfo(string fileName)
        {
            CheckInitialized();
            var header = new byte[4];
            using (var stream = File.OpenRead(fileName))
            {
                stream.Read(header, 0, header.Length);
            }
            return new DpmFileInfo(header[1] == 'e' && header[2] == 'n' && header[3] == 'c');
        }

        public void Convert(string inputFile, string outputFile, dpmAudioFormat format, bool showUI)
        {
            CheckInitialized();
            throw new COMException("The Philips DPM codec is not available", (int)PhilipsDpmErrorCodes.dpmErrorCodecNotAvailable);
        }

        public void Decrypt(string inputFile, string outputFile, dpmAudioFormat format, bool showUI, string password)
        {
            CheckInitialized();
            throw new COMException("The Philips DPM codec is not available", (int)PhilipsDpmErrorCodes.dpmErrorCodecNotAvailable);
        }

        public void Deinitialize()
        {
            _initialized = false;
        }

        private void CheckInitialized()
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("The DPM control is not initialized");
            }
        }

        private class DpmFileInfo : IDPMFileInfo
        {
            public DpmFileInfo(bool isEncrypted)
            {
                IsEncrypted = isEncrypted;
            }

            public bool IsEncrypted { get; }
        }
    }
}
