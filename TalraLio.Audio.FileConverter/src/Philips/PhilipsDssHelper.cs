using System.IO;
using System.Runtime.InteropServices;
using TalraLio.Interop2;
using Microsoft.Win32;

namespace TalraLio.Audio.FileConverter.Philips
{
    /// <summary>
    /// This class provides helper methods for the Philips audio converter class.
    /// </summary>
    internal class PhilipsDssHelper : IPhilipsDssHelper
    {
        private const string QualityKeyName = "Quality";

        /// <summary>
        /// The default wave format for Philips audio files.
        /// </summary>
        private static dpmWAVEFORMATEX DefaultWaveFormat => new dpmWAVEFORMATEX
                                                            {
                                                                wFormatTag = 49, // GSM 6.10
                                                                nChannels = 1,
                                                                nSamplesPerSec = 11025,
                                                                nAvgBytesPerSec = 2239,
                                                                nBlockAlign = 65,
                                                                wBitsPerSample = 0,
                                                                cbSize = 2,
                                                                cbExtra = new byte[] { 0x40, 0x01 }
                                                            };

        /// <summary>
        /// Tries to read bytes from a file.
        /// </summary>
        /// <param name="fileName">The name of the file to be read</param>
        /// <param name="bytesToRead">The number of bytes to read.</param>
        /// <param name="buffer">The array of bytes which are returned if the read is OK.</param>
        /// <returns>True if the method completed OK otherwise false.</returns>
        public bool TryReadBytesFromFile(string fileName, int bytesToRead, out byte[] buffer)
        {
            // False comes only from a short read. A missing or locked file throws from
            // File.OpenRead instead.
            using (FileStream f = File.OpenRead(fileName))
            {
                buffer = new byte[bytesToRead];
                if (f.Read(buffer, 0, bytesToRead) == bytesToRead)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reads the custom wave format from the registry.
        /// </summary>
        /// <returns>The quality setting for the audio file.</returns>
        public dpmWAVEFORMATEX GetCustomAudioFormat()
        {
            var wavFormat = new dpmWAVEFORMATEX();

            // Read value from the local_machine section first to set the default
            string strQuality = "TalraLio GSM";

            // Lookup the value in LOCAL_MACHINE registry key
            using (var key = Registry.LocalMachine)
            using (RegistryKey subKey = key.OpenSubKey(@"Software\TalraLio\BHRecorder\v3"))
            {
                if (subKey?.GetValue(QualityKeyName) != null)
                {
                    strQuality = (string)subKey.GetValue(QualityKeyName);
                }
            }

            // Lookup the value in Current_USER registry key
            using (var key = Registry.CurrentUser)
            using (RegistryKey subKey = key.OpenSubKey(@"Software\TalraLio\BHRecorder\v3"))
            {
                if (subKey?.GetValue(QualityKeyName) != null)
                {
                    strQuality = (string)subKey.GetValue(QualityKeyName);
                }
            }

            // If no wave format is stored under the chosen name, the built-in default format is
            // used.
            if (!LoadCustomWaveFormat(strQuality, ref wavFormat))
            {
                wavFormat = DefaultWaveFormat;
            }

            return wavFormat;
        }

        private static bool LoadCustomWaveFormat(string quality, ref dpmWAVEFORMATEX waveFormat)
        {
            bool loadSuccess = false;

            // Lookup the wave formats
            using (var key = Registry.CurrentUser)
            using (RegistryKey subKey = key.OpenSubKey(@"Software\Microsoft\Multimedia\Audio\Waveformats"))
            {
                if (subKey?.GetValue(quality) != null)
                {
                    // The stored value must be binary. A value of another registry type makes this
                    // cast throw.
                    var value = (byte[])subKey.GetValue(quality);
                    waveFormat = BytesToStruct(value);
                    loadSuccess = true;
                }

                return loadSuccess;
            }
        }

        private static dpmWAVEFORMATEX BytesToStruct(byte[] buffer)
        {
            // The array is pinned so the GC cannot move it while PtrToStructure reads from its
            // address. It must be at least as long as the marshalled dpmWAVEFORMATEX.
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            var result = (dpmWAVEFORMATEX)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(dpmWAVEFORMATEX));
            handle.Free();
            return result;
        }
    }
}
