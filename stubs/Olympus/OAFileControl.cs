// Stand-in for the Olympus SoltaRel file control: opens a recorder's file and converts it to PCM WAV. The
// stand-in has no DSS/DS2 decoder: a file whose content is already a RIFF WAV is delivered as it is; any
// other content is reported to the progress sink as a failed conversion.
using System;
using System.IO;
using System.Threading.Tasks;

namespace TalraLio.Interop2.SoltaRel
{
    public class OAFileControl : IOAFileControl
    {
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        public OAFile GetDssFileInterface(string fileFullPath)
        {
            return OlympusHardware.FindFile(fileFullPath)
                   ?? throw new FileNotFoundException("No connected recorder holds the file.", fileFullPath);
        }

        public void Convert(OAFile file, string destinationFile, oaPcmFormat pcmFormat, string password, string reserved,
            oaProcessingMode processingMode, OAProgressEvent progressEvent)
        {
            if (processingMode == oaProcessingMode.OA_FILECONTROL_PROCESSING_MODE_ASYNC)
            {
                Task.Run(() => DoConvert(file, destinationFile, progressEvent));
            }
            else
            {
                DoConvert(file, destinationFile, progressEvent);
            }
        }

        private static void DoConvert(OAFile file, string destinationFile, OAProgressEvent progressEvent)
        {
            progressEvent?.Begin();
            if (IsWave(file.FileFullPath))
            {
                File.Copy(file.FileFullPath, destinationFile, true);
                progressEvent?.Progress(file, 100, 100);
            }
            else
            {
                progressEvent?.FileControlError(file, oaOperationCode.OA_OPERATION_CONVERT, E_NOTIMPL);
            }
            progressEvent?.End();
        }

        private static bool IsWave(string path)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                if (reader.BaseStream.Length < 12)
                {
                    return false;
                }
                var riff = new string(reader.ReadChars(4));
                reader.ReadInt32();
                var wave = new string(reader.ReadChars(4));
                return riff == "RIFF" && wave == "WAVE";
            }
        }
    }
}
