/*
 * Exports an audio file and can say beforehand whether exporting removes its security.
 */
namespace TalraLio.Client.Module.Recorder.Helpers.Exporters
{
    public interface IAudioExporter
    {
        bool WillRemoveSecurity(string sourcePath);

        void Export(string sourcePath, string exportPath);
    }
}
