/*
 * Creates the audio exporter to use for a given export path.
 */
namespace TalraLio.Client.Module.Recorder.Helpers.Exporters
{
    public interface IAudioExporterFactory
    {
        IAudioExporter Create(string exportPath);
    }
}
