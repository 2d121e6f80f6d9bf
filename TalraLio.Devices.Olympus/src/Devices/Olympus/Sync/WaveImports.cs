/*
 * Reads facts about a wave file through the Windows multimedia API and plain file reading. The
 * duration comes from MCI string commands, the byte length and offset of the audio data come from
 * descending the RIFF chunks with the mmio functions, and the format header is read at a fixed
 * byte position. Each method opens and closes the file on its own, so the calls need no order and
 * share no state beyond the file accessor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using TalraLio.Audio.FileConverter.Structures;
using TalraLio.Common.Devices.Accessors;

namespace TalraLio.Devices.Olympus.Sync
{	 
    [ExcludeFromCodeCoverage]
	public class WaveImports : IWaveImports
    {
	    private readonly IFileAccessor _fileAccessor;

        int MMIO_READ = 0x00000000; // (Open file read-only)
        int MMIO_ALLOCBUF = 0x00010000;  // (Open file and then load it into memory)
        int MMIO_FINDRIFF = 0x00000020;  // (Used to look for a 'RIFF' chunk.)
        int MMIO_FINDCHUNK = 0x00000010; // (Used to look for a specific chunk.)
		
        /// <summary>
        /// Managed layout passed to mmioOpenA; OpenAudioFile fills only adwInfo, leaving the other
        /// members zero or null.
        /// </summary>
        public struct mmioinfo
        {
            public int dwFlags;
            public int fccIOProc;
            public int pIOProc;
            public int wErrorRet;
            public int hTask;
            public int cchBuffer;
            public string pchBuffer;
            public string pchNext;
            public string pchEndRead;
            public string pchEndWrite;
            public int lBufOffset;
            public int lDiskOffset;
            public string adwInfo;
            public int dwReserved1;
            public int dwReserved2;
            public int hmmio;
        }

        /// <summary>
        /// Chunk descriptor filled by mmioDescend. After a successful descent, ckSize holds the
        /// chunk's data size and dwDataOffset holds where that data starts in the file.
        /// </summary>
        public struct MMCKINFO
        {
            public int ckid; // Chunk ID (FOURCC).
            public int ckSize; // Chunk size.
            public int fccType; // RIFF. List form type (FOURCC).
            public int dwDataOffset; // Absolute files offset of chunk data.
            public int dwFlags;
        }


        public struct WAVEFORMAT
        {
            public short wFormatTag;
            public short nChannels;
            public int nSamplesPerSec;
            public int nAvgBytesPerSec;
            public short nBlockAlign;
            public short wBitsPerSample;     // 16 in the case of ADPCM
            public short cbSize;
        }

        [DllImport("winmm.dll", EntryPoint = "mciSendString")]
        private static extern uint mciSendString(string command, StringBuilder returnValue, int returnLength, IntPtr winHandle);

        [DllImport("winmm.dll", EntryPoint = "mmioOpenA")]
        private static extern int mmioOpenA(string szFileName, ref mmioinfo lpmmioinfo, int dwOpenFlags);

        [DllImport("winmm.dll", EntryPoint = "mmioDescend")]
        public static extern int mmioDescend(int hmmio, ref MMCKINFO lpck, int x, int uFlags);

        [DllImport("winmm.dll", EntryPoint = "mmioDescend")]
        public static extern int mmioDescend(int hmmio, ref MMCKINFO lpck, ref MMCKINFO lpckParent, int uFlags);

        [DllImport("winmm.dll", EntryPoint = "mmioStringToFOURCCA")]
        public static extern int mmioStringToFOURCCA(string sz, long uFlags);

        [DllImport("winmm.dll", EntryPoint = "mmioClose")]
        public static extern int mmioClose(int hmmio, int uFlags);

        [DllImport("winmm.dll", EntryPoint = "mmioAscend")]
        public static extern int mmioAscend(int hmmio, ref MMCKINFO lpck, int uFlags);

		public WaveImports(IFileAccessor fileAccessor)
		{
		    _fileAccessor = fileAccessor;
		}

		public int GetWaveFileDuration(string fileName)
		{
            var length = 0;
            try
            {
                var returnValue = new StringBuilder(32);
                // Opens the file under the alias wave, reads its length into the 32-character
                // buffer, then closes the alias before the reply is parsed.
                mciSendString("open \"" + fileName + "\" type waveaudio alias wave", null, 0, IntPtr.Zero);
                mciSendString("status wave length", returnValue, returnValue.Capacity, IntPtr.Zero);
                mciSendString("close wave", null, 0, IntPtr.Zero);

                // Text that is not a whole number leaves length at 0, and any exception also
                // returns 0.
                int.TryParse(returnValue.ToString(), out length);
            }
            catch (Exception) { }

            return length;
        }

        public void GetWaveFileDataLengths(string filename, out long audioDataLength, out long dataOffset)
        {
            var hmmio = OpenAudioFile(filename);
            // The parent descriptor names the RIFF chunk with form type WAVE; the child descriptor
            // names the data chunk to be found inside it.
            var mmckInfoRiff = new MMCKINFO
                               {
                                   ckid = mmioStringToFOURCCA("RIFF", 0), fccType = mmioStringToFOURCCA("WAVE", 0)
                               };
            var mmckInfoData = new MMCKINFO
                               {
                                   ckid = mmioStringToFOURCCA("data", 0),
                                   ckSize = Marshal.SizeOf<MMCKINFO>()
                               };
            try
            {
                // The data chunk is searched only inside the RIFF chunk found first. If either
                // descent fails, an exception is thrown and neither output is set.
                if ((mmioDescend(hmmio, ref mmckInfoRiff, 0, MMIO_FINDRIFF) >= 0) &&
                    (mmioDescend(hmmio, ref mmckInfoData, ref mmckInfoRiff, MMIO_FINDCHUNK) >= 0))
                {
                    // We can read the chunk.
                    audioDataLength = mmckInfoData.ckSize;
                    // dwDataOffset is counted from the start of the file, while ckSize is the byte
                    // count of the audio samples alone.
                    dataOffset = mmckInfoData.dwDataOffset;
                    mmioAscend(hmmio, ref mmckInfoRiff, 0);
                }
                else
                {
                    throw new Exception("Unable to read Wav file.");
                }
            }
            finally
            {
                // The handle is closed on success and on failure alike.
                mmioClose(hmmio, 0);
            }
        }

        private int OpenAudioFile(string filename)
        {
            var mmioIn = new mmioinfo { adwInfo = new StringBuilder().Append(' ', 4).ToString() };
            // Opens the file read-only with an mmio-allocated buffer. A zero handle means the open
            // failed and is reported as a FileLoadException.
            var hmmio = mmioOpenA(filename, ref mmioIn, (MMIO_READ | MMIO_ALLOCBUF));
            if (hmmio == 0)
            {
                throw new FileLoadException("Failed to open audio file.", filename);
            }

            return hmmio;
        }

	    public WaveFormatEx GetWaveFormat(string filename)
	    {
	        var header = new WaveFormatEx();
	        using (var stream = _fileAccessor.OpenRead(filename))
            using (var reader = new BinaryReader(stream))
            {
                // Skips the 12-byte RIFF header (RIFF id, size and WAVE) and the 8-byte fmt chunk
                // id and size, 12 + 8 = 20, which leaves the reader at the format fields. This
                // holds only when the fmt chunk comes first.
                reader.ReadBytes(20);
                header.Read(reader);
            }

	        return header;
	    }
	}
}
