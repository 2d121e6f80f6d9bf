/*
 * Exports a recording by copying the source file to the export path and overwriting any existing
 * file there. WillRemoveSecurity returns false for every path.
 */
using TalraLio.Client.API.Common.Wrappers;

namespace TalraLio.Client.Module.Recorder.Helpers.Exporters
{
    public class SELMERIAExporter : IAudioExporter
    {
        private readonly IFileAccessor _fileAccessor;

        public SELMERIAExporter(IFileAccessor fileAccessor)
        {
            _fileAccessor = fileAccessor;
        }

        public bool WillRemoveSecurity(string sourcePath)
        {
            return false;
        }

        public void Export(string sourcePath, string exportPath)
        {
            _fileAccessor.Copy(sourcePath, exportPath, true);
        }
    }
}
